/*
 * Argument guards that throw when the input is null or empty. Most of them return the checked
 * value, so a call can sit inside an assignment. DebuggerStepThrough keeps the debugger from
 * stepping into them.
 */
using System;
using System.Diagnostics;

namespace MeltaZo.GarteTra
{
    [DebuggerStepThrough()]
    public static class ParameterCheck
    {
        /// <summary>
        /// This parameter check applies to T and not T? (Nullable Types).
        /// For more information see ParameterCheck.NullParameterCheck(Object check, string parameterName).
        /// </summary>
        public static T NullParameterCheck<T> (T check, string parameterName)
        {
            // When T is a non-nullable value type, this comparison is always false and the method
            // never throws; for reference types it behaves like the object overload.
            if (check == null)
                throw new ArgumentNullException(parameterName);
            return check;
        }

        /// <summary>
        /// Checks to see if an object is null and throws a 
        /// System.ArgumentNullException if it is.
        /// </summary>
        /// <param name="check">The verified object as a System.Object type.</param>
        /// <param name="parameterName">The verified object's name.</param>
        public static void NullParameterCheck(object check, string parameterName)
        {
            if (check == null)
                throw new ArgumentNullException(parameterName);
        }

        /// <summary>
        /// Used only as the message of the trimming overload's ArgumentException.
        /// </summary>
        private static string EmptyStringNotice = "String was empty";

        /// <summary>
        /// Checks to see if a string is null or empty and throws a 
        /// System.ArgumentNullException if it is.
        /// </summary>
        /// <param name="check">The verified string.</param>
        /// <param name="parameterName">The verified string's name.</param>
        public static string EmptyStringCheck(string check, string parameterName)
        {
            // Null and "" both throw ArgumentNullException here, while the trimming overload
            // throws ArgumentException for an empty string.
            if (String.IsNullOrEmpty(check))
                throw new ArgumentNullException(parameterName);
            return check;
        }

        /// <summary>
        /// Checks to see if a string is null or empty and throws a 
        /// System.ArgumentNullException if it is.
        /// </summary>
        /// <param name="check">The verified string.</param>
        /// <param name="parameterName">The verified string's name.</param>
        /// <param name="trim">Excludes white spaces at the ends of the string.</param>
        public static string EmptyStringCheck(string check, string parameterName, bool trim)
        {
            if (check == null)
                throw new ArgumentNullException(parameterName);
            // With trim true, "  " becomes "" and throws, and the trimmed text is what gets
            // returned; with trim false, a whitespace-only string passes unchanged.
            if (trim)
                check = check.Trim();
            if (check.Length == 0)
                throw new ArgumentException(EmptyStringNotice, parameterName);
            return check;
        }
    }
}
