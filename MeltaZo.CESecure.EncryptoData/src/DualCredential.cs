using System;
using MeltaZo.GarteTra;

namespace MeltaZo.CESecure.EncryptoData
{
    public class DualCredential : Credential
    {
        private Password _custodialPassword1;
        private Password _custodialPassword2;

        /// <summary>
        /// Creates an empty and invalid DualCredential structure.
        /// </summary>
        public DualCredential()
        {
            _custodialPassword1 = new Password();
            _custodialPassword2 = new Password();
        }

        /// <summary>
        /// Creates a credential from two non-secure strings.
        /// </summary>
        /// <param name="password1">The first custodial password.</param>
        /// <param name="password2">The second custodial password.</param>
        public DualCredential(string password1, string password2)
        {
            _custodialPassword1 = new Password();
            _custodialPassword1.Value = password1;
            _custodialPassword2 = new Password();
            _custodialPassword2.Value = password2;
        }

        public Password Password1
        {
            get
            {
                return _custodialPassword1;
            }
        }

        public Password Password2
        {
            get
            {
                return _custodialPassword2;
            }
        }

        /// <summary>
        /// Validates the current dual credential pair by inspecting the constituent
        /// passwords based on the policy.
        /// </summary>
        /// <param name="policy"></param>
        /// <returns>Returns true if the constituent passwords are valid according to the policy.</returns>
        public override bool IsValid(PasswordPolicy policy)
        {
            ParameterCheck.NullParameterCheck<PasswordPolicy>( policy, "policy" );
            if ( !policy.ValidatePassword( _custodialPassword1 ) )
            {
                return false;
            }
            if ( !policy.ValidatePassword( _custodialPassword2 ) )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the final password of this particular type of multiple passwords credential.
        /// </summary>
        public override Password FinalPassword
        {
            get
            {
                return new Password( GenerateCombinedPassword() );
            }
        }

        private string GenerateCombinedPassword()
        {
            // get me a 512 length string for working with later
            char[] combined = new char[512];
            int i;
            for ( i = 0; i < combined.Length; i++ )
            {
                combined[i] = '\0';
            }
            string p1 = _custodialPassword1.Value;
            string p2 = _custodialPassword2.Value;

            if ( p1.Length > p2.Length )
            {
                for ( int j = 0; j < p2.Length; j++ )
                {
                    char a = p1[j];
                    char b = p2[j];
                    combined[j] = ( char )( ( a + b ) % 25 + 65 );
                }
            }
            else
            {
                for ( int k = 0; k < p1.Length; k++ )
                {
                    char a = p1[k];
                    char b = p2[k];
                    combined[k] = ( char )( ( a + b ) % 25 + 65 );
                }
            }
            return new String( combined ).TrimEnd( '\0' );
        }
    }
}
