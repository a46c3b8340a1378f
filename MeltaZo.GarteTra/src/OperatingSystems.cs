namespace MeltaZo.GarteTra {
    #region Public enumerations

    /// <summary>Indicates operating systems which would be the current environment where
    /// the code is running.</summary>
    /// <remarks>This enumeration is a <see cref="FlagsAttribute">bitmask</see> for detecting
    /// during run-time which operating systems are supported.</remarks>
    [System.Flags]
    public enum OperatingSystems {
        /// <summary>Unknown operating system.</summary>
        None = 0,
        /// <summary>Windows XP operating system.</summary>
        WindowsXP = 1,
        /// <summary>Windows 2000 operating system.</summary>
        Windows2000 = 2,
        /// <summary>Windows 2003 Server operating system.</summary>
        Windows2003 = 4,
        /// <summary>Windows Vista operating system.</summary>
        WindowsVista = 8,
        /// <summary>Windows NT 4.0 operating system.</summary>
        WindowsNT = 16,
        /// <summary>Windows 95 operating system.</summary>
        Windows95 = 32,
        /// <summary>Windows 98 operating system.</summary>
        Windows98 = 64,
        /// <summary>Windows Me operating system.</summary>
        WindowsME = 128,
        /// <summary>Windows 7 operating system.</summary>
        Windows7 = 256
    }

    #endregion
}
