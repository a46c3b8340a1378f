namespace MeltaZo.GarteTra.Controls {
    /// <summary>
    /// Style values for <see cref="ImageButton" />.
    /// </summary>
    public enum ImageButtonStyle {
        /// <summary>Creates a button control.</summary>
        Button = 0,
        /// <summary>Create an image button which behaves like a check box control.</summary>
        CheckBox = 1,
        /// <summary>Create an image button which behaves like a radio button.</summary>
        RadioButton = 2
    }
}
