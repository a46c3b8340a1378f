namespace MeltaZo.GarteTra {
    /// <summary>Contains values indicating image locations; this enumeration only applies to
    /// <see cref="GraphicsForm"/>.</summary>
    public enum GraphicFormImageLocation {
        /// <summary>System control menu.</summary>
        SystemControl,
        /// <summary>Top left corner of the form.</summary>
        TopLeft,
        /// <summary>Top middle of the form.</summary>
        TopMiddle,
        /// <summary>Top right corner of the form.</summary>
        TopRight,
        /// <summary>Left middle corner of the form.</summary>
        LeftMiddle,
        /// <summary>Right middle corner of the form.</summary>
        RightMiddle
    }
}
