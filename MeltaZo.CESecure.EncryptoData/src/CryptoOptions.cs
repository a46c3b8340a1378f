namespace MeltaZo.CESecure.EncryptoData
{
    public enum EncryptionAlgorithm
    {
        Aes256
    }

    public enum HashAlgorithm
    {
        Ripemd160
    }

    /// <summary>
    /// The cipher and the hash of a new volume.
    /// </summary>
    public class CryptoOptions
    {
        public EncryptionAlgorithm Encryption { get; set; }

        public HashAlgorithm Hash { get; set; }
    }
}
