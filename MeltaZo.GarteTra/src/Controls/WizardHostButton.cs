namespace MeltaZo.GarteTra.Controls {
    /// <summary>Locations of the buttons on a <see cref="WizardPageBase" />.</summary>
    public enum WizardHostButton {
        /// <summary>Back button.</summary>
        Back,
        /// <summary>Next button.</summary>
        Next,
        /// <summary>Cancel button.</summary>
        Cancel
    }
}
