using System;
using MeltaZo.GarteTra;

namespace MeltaZo.CESecure.EncryptoData
{
    /// <summary>
    /// Enforces a PasswordComplexity: SixCharactersMinimum needs 6 characters;
    /// EightCharactersMinimumThreeClassesMinimum needs 8 characters from at least three of
    /// lowercase, uppercase, digits and other characters.
    /// </summary>
    public class PasswordPolicy
    {
        private static PasswordPolicy _instance = new PasswordPolicy( PasswordComplexity.SixCharactersMinimum );
        private PasswordComplexity _complexity;

        public PasswordPolicy( PasswordComplexity complexity )
        {
            _complexity = complexity;
        }

        /// <summary>
        /// The policy for new credentials: six characters minimum.
        /// </summary>
        public static PasswordPolicy Instance
        {
            get
            {
                return _instance;
            }
        }

        public bool ValidatePassword( Password password )
        {
            ParameterCheck.NullParameterCheck<Password>( password, "password" );
            string value = password.Value;
            if ( value == null )
            {
                return false;
            }
            if ( _complexity == PasswordComplexity.SixCharactersMinimum )
            {
                return value.Length >= 6;
            }

            return value.Length >= 8 && PasswordVerify.CountCharacterClasses( value ) >= 3;
        }
    }
}
