/*
 * Holds a password string and rates it on demand through PasswordVerify.DetermineStrength.
 */
using System;
using System.Security.Cryptography;

namespace MeltaZo.GarteTra
{
    public class Password
    {
        private string _password;

		public Password(string password)
        {
            // The string is stored as given, including null; the parameterless constructor starts
            // with an empty string.
            _password = password;
        }

        public Password()
        {
            _password = String.Empty;
        }

        public string Value
        {
            get { return _password; }
            set
            {
                _password = value;
            }
        }

        public PasswordStrength Strength
        {
            get
            {
                // Recomputed on every read, so it always reflects the current Value.
                return PasswordVerify.DetermineStrength(_password);
            }
        }

		/// <summary>
		/// The copy shares the same string; strings are immutable, so later Value changes on either
		/// object do not affect the other.
		/// </summary>
		public Password Clone()
		{
			Password pwd = new Password();
			pwd.Value = this.Value;
			return pwd;
		}
    }
}
