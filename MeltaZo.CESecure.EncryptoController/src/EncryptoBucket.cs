/*
 * Abstract base for a format target that holds the crypto, format and credential options a format
 * run needs. Subclasses supply synchronous and asynchronous formatting and a validity check. The
 * public properties read and write through the stored option objects rather than keeping their own
 * copies.
 */
using System;

using MeltaZo.CESecure.EncryptoData;

namespace MeltaZo.CESecure.EncryptoController
{
    public abstract class EncryptoBucket
    {
        #region Fields

        private FormatOptions _formatOptions;
        private CryptoOptions _cryptoOptions;
        /// <summary>
        /// Created fresh by both constructors and exposed only through the read-only Credentials
        /// property, so callers fill it in place rather than replacing it.
        /// </summary>
        private CredentialFormatOptions _credentialSettings;

        #endregion

        #region Methods

        public abstract FormatResult ExecuteFormat(EncryptoStatusCallback processCallback);

        public abstract void ExecuteFormatAsync(EventHandler<FormatDeviceStageChangeEventArgs> processCompleteEvent, EncryptoStatusCallback processCallback);

        public abstract bool Validate();
    
        #endregion

        #region Constructor

        /// <summary>
        /// Defaults to AES-256 encryption with a RIPEMD-160 hash; FormatOptions keeps whatever
        /// defaults its own constructor sets.
        /// </summary>
        protected EncryptoBucket()
        {
            _cryptoOptions = new CryptoOptions();
            _cryptoOptions.Encryption = EncryptionAlgorithm.Aes256;
            _cryptoOptions.Hash = HashAlgorithm.Ripemd160;

            _formatOptions = new FormatOptions();
            _credentialSettings = new CredentialFormatOptions();
        }

        /// <summary>
        /// Keeps the given option objects as passed, without checks, so the algorithm and file
        /// system properties act on those objects.
        /// </summary>
        protected EncryptoBucket(CryptoOptions cryptoOptions, FormatOptions formatOptions)
        {
            _cryptoOptions = cryptoOptions;
            _formatOptions = formatOptions;
            _credentialSettings = new CredentialFormatOptions();
        }

        #endregion

        #region Properties

        protected CryptoOptions CryptoOptions { get { return _cryptoOptions; } }

        public EncryptionAlgorithm EncryptionAlgorithm
        {
            get { return _cryptoOptions.Encryption; }
            set { _cryptoOptions.Encryption = value; }
        }

        public HashAlgorithm HashAlgorithm 
        {
            get { return _cryptoOptions.Hash; }
            set { _cryptoOptions.Hash = value; }
        }

        public CredentialFormatOptions Credentials
        {
            get { return _credentialSettings;}
        }

        public DriveFormat FileSystem
        {
            // Goes through the nested Format value, so replacing FormatOptions through its setter
            // also changes what FileSystem reports and sets.
            get { return _formatOptions.Format.Value; }
            set { _formatOptions.Format.Value = value; }
        }

        public FormatOptions FormatOptions
        {
            get { return _formatOptions; }
            set { _formatOptions = value; }
        } 

        #endregion
    }
}
