namespace MeltaZo.CESecure.EncryptoData
{
    /// <summary>
    /// The file system, kind of format and label of a new volume.
    /// </summary>
    public class FormatOptions
    {
        public FormatOptions()
        {
            Format = new CoreOption<DriveFormat>( DriveFormat.None );
        }

        public CoreOption<DriveFormat> Format { get; set; }

        public bool QuickFormat { get; set; }

        public string VolumeLabel { get; set; }
    }
}
