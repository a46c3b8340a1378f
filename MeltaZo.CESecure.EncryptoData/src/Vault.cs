using System;
using System.IO;

namespace MeltaZo.CESecure.EncryptoData
{
    public class Vault
    {
        /// <summary>
        /// Internal member variable for path of the Vault.
        /// </summary>
        private string _vaultPath = string.Empty;
        private long _vaultSize;

        /// <summary>
        /// Creates an empty and invalid Vault structure.
        /// </summary>
        public Vault()
        {
        }

        /// <summary>
        /// Creates a Vault structure for the given path and size. A negative size
        /// takes the size of the existing file at the path.
        /// </summary>
        /// <param name="path">A valid path of a Vault.</param>
        /// <param name="size">The size in bytes of the Vault.</param>
        public Vault( String path, long size )
        {
            MeltaZo.GarteTra.ParameterCheck.NullParameterCheck<string>( path, "path" );

            _vaultPath = path;

            if ( ( size < 0 ) && File.Exists( path ) )
            {
                FileInfo info = new FileInfo( path );
                _vaultSize = info.Length;
            }
            else
            {
                _vaultSize = size;
            }
        }

        public String Path
        {
            get
            {
                return _vaultPath;
            }
            set
            {
                _vaultPath = value;
            }
        }

        public long Size
        {
            get
            {
                return _vaultSize;
            }
            set
            {
                _vaultSize = value;
            }
        }
    }
}
