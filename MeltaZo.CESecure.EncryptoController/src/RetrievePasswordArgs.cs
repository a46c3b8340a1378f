namespace MeltaZo.CESecure.EncryptoController
{
    /// <summary>
    /// Carries the target of a mount to a password prompt and brings the entered pass phrase back.
    /// </summary>
    public class RetrievePasswordArgs
    {
        /// <summary>
        /// The partition to encrypt
        /// </summary>
        private string _sourceDevicePath;
        /// <summary>
        /// The target letter for the encrypted drive
        /// </summary>
        private string _targetDriveLetter;
        /// <summary>
        /// The primary credential/password
        /// </summary>
        private string _password;

        #region Interface
        /// <summary>
        /// Gets the device name
        /// </summary>
        public string SourceDevicePath
        {
            get
            {
                // For device mounts this is a path such as \Device\Harddisk0\Partition1.
                return _sourceDevicePath;
            }
        }
        /// <summary>
        /// Gets the mount letter
        /// </summary>
        public string TargetDriveLetter
        {
            get
            {
                return _targetDriveLetter;
            }
        }

        /// <summary>
        /// Gets or sets the passwords for this operation
        /// </summary>
        public string Password
        {
            get { return _password; }
            // Filled in by the password callback; it stays null unless the callback sets it.
            set { _password = value; }
        }
        #endregion Interface

        #region Constructors
        public RetrievePasswordArgs(string sourceDevicePath, 
                                    string targetDriveLetter)
        {
            this._sourceDevicePath = sourceDevicePath;
            this._targetDriveLetter = targetDriveLetter;
        }

        #endregion Constructors
    }
}
