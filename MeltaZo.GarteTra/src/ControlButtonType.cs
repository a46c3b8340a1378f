namespace MeltaZo.GarteTra {
    /// <summary>Identifies the type of control button as passed to an <see cref="Win32" />
    /// DrawFrameControl call.</summary>
    public enum ControlButtonType {
        /// <summary>Close button.</summary>
        Close,
        /// <summary>Maximize button.</summary>
        Maximize,
        /// <summary>Minimize button.</summary>
        Minimize,
        /// <summary>System button.</summary>
        System,
        /// <summary>Restore button.</summary>
        Restore
    }
}
