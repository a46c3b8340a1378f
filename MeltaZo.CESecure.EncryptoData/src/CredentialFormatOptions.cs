/*
 * Collects the credentials for a new volume in one list, in the order they are added. The
 * one-argument constructor puts its credential first.
 */
using System.Collections.Generic;

namespace MeltaZo.CESecure.EncryptoData
{
    /// <summary>
    /// The credentials a new volume is formatted with, the primary first.
    /// </summary>
    public class CredentialFormatOptions
    {
        private List<Credential> _credentials = new List<Credential>();

        public CredentialFormatOptions()
        {
        }

        public CredentialFormatOptions( Credential primary )
        {
            _credentials.Add( primary );
        }

        public void AddCredential( Credential credential )
        {
            _credentials.Add( credential );
        }

        public List<Credential> Credentials
        {
            get
            {
                // Returns the live list itself, so changes a caller makes to it change these
                // options directly.
                return _credentials;
            }
        }
    }
}
