namespace MeltaZo.GarteTra.NativeMethods {
    /// <summary>Set the certificate user interface configuration.</summary>
    public enum CCConfig : long {
        /// <summary>Default configuration.</summary>
        CC_DEFAULTCONFIG = 0,
        /// <summary>Include a UI.</summary>
        CC_UIPICKCONFIG = 0x1,
        /// <summary>Include the first user interface.</summary>
        CC_FIRSTCONFIG = 0x2
    }
}
