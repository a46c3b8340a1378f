namespace MeltaZo.GarteTra.Controls {
    /// <summary>Controls text annotation of the <see cref="FilePathTextBox" /> library
    /// control.</summary>
    public enum FilePathTextBoxAbbreviationMode {
        /// <summary>File path displayed in entirety.</summary>
        None,
        /// <summary>File path truncated at the end and displayed with an ellipses.</summary>
        End,
        /// <summary>File path is truncated down the middle of the path string and annotated
        /// with an ellipses.</summary>
        Path
    }
}
