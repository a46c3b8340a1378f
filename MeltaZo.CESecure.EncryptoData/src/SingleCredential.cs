using MeltaZo.GarteTra;

namespace MeltaZo.CESecure.EncryptoData
{
    public class SingleCredential : Credential
    {
        private Password _password;

        /// <summary>
        /// Creates a credential with an empty password.
        /// </summary>
        public SingleCredential()
        {
            _password = new Password();
        }

        /// <summary>
        /// Creates a credential from a pass phrase.
        /// </summary>
        /// <param name="password">The pass phrase.</param>
        public SingleCredential(string password)
        {
            _password = new Password(password);
        }

        public Password Password
        {
            get
            {
                return _password;
            }
        }

        public override bool IsValid(PasswordPolicy policy)
        {
            ParameterCheck.NullParameterCheck<PasswordPolicy>( policy, "policy" );
            return policy.ValidatePassword( _password );
        }

        public override Password FinalPassword
        {
            get
            {
                return _password;
            }
        }
    }
}
