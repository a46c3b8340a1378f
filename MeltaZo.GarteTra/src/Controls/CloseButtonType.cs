namespace MeltaZo.GarteTra.Controls {
    /// <summary>The type of close button which should be displayed to the end user.</summary>
    public enum CloseButtonType {
        /// <summary>Cancel button.</summary>
        Cancel,
        /// <summary>Close button.</summary>
        Close,
        /// <summary>Finish button.</summary>
        Finish
    }
}
