/*
 * Rates a password from its length and the classes of characters in it: lowercase letters,
 * uppercase letters, digits, and all other characters.
 */
using System;

namespace MeltaZo.GarteTra
{
    public static class PasswordVerify
    {
        /// <summary>
        /// Rates a password. Null or empty is Unrated. Shorter than 6 characters or of one class
        /// is Weak; from 6 characters and two classes it is Medium; from 8 characters and three
        /// classes, Strong; from 12 characters and all four classes, Best.
        /// </summary>
        public static PasswordStrength DetermineStrength(string password)
        {
            if (String.IsNullOrEmpty(password))
            {
                return PasswordStrength.Unrated;
            }

            int classes = CountCharacterClasses(password);

            if (password.Length >= 12 && classes == 4)
            {
                return PasswordStrength.Best;
            }
            if (password.Length >= 8 && classes >= 3)
            {
                return PasswordStrength.Strong;
            }
            if (password.Length >= 6 && classes >= 2)
            {
                return PasswordStrength.Medium;
            }
            return PasswordStrength.Weak;
        }

        /// <summary>
        /// Counts the classes present in a password, from 0 to 4: lowercase letters, uppercase
        /// letters, digits, and all other characters.
        /// </summary>
        public static int CountCharacterClasses(string password)
        {
            bool lower = false, upper = false, digit = false, other = false;
            foreach (char ch in password)
            {
                if (char.IsLower(ch)) lower = true;
                else if (char.IsUpper(ch)) upper = true;
                else if (char.IsDigit(ch)) digit = true;
                else other = true;
            }
            return (lower ? 1 : 0) + (upper ? 1 : 0) + (digit ? 1 : 0) + (other ? 1 : 0);
        }
    }
}
