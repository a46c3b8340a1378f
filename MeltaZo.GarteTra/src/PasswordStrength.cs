namespace MeltaZo.GarteTra {
    /// <summary>Indicates the strength of the password.</summary>
    public enum PasswordStrength {
        /// <summary>Password has not yet been rated.</summary>
        Unrated = 0,
        /// <summary>Password has minimum strength.</summary>
        Weak = 1,
        /// <summary>Password has above average strength.</summary>
        Medium = 2,
        /// <summary>Password has good strength.</summary>
        Strong = 3,
        /// <summary>Password has maximum strength possible with this library.</summary>
        Best = 4
    }
}
