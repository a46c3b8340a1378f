namespace MeltaZo.GarteTra.Controls {
    /// <summary>Provides support for different types of graphics when using a
    /// <see cref="GraphicSkin" />.</summary>
    public enum GraphicSkinStyle {
        /// <summary>No textured graphic should be stored in the component. This is the
        /// same location as <see cref="GraphicLocation.SingleImage" /> but implies the
        /// graphic skin's member variable should not be set.</summary>
        NoImage = 0,
        /// <summary>Plain graphic schema; a single image of fixed width, height, and
        /// aligned in the top left corner of the surface area containing the
        /// skinned component.</summary>
        SingleImage = 1,
        /// <summary>Banding location type; an image on the upper, middle, or lower part
        /// of a control; the middle-most image (i.e. caption bar) will be aligned to the
        /// side of the control horizontally, but not scaled vertically, and can be scaled
        /// horizontally if need be.</summary>
        StaticEastWestScaleMiddle = 2,
        /// <summary>Banding location type; an image can exist in any quadrant of the
        /// control's surface area (i.e. background), four images mapped to each corner and
        /// another four mapped to each quadrant's line segment pointing toward a point in the middle;
        /// the corner images can be scaled middle of the border.</summary>
        EightBorders = 3
    }
}
