namespace MeltaZo.GarteTra.Controls {
    /// <summary>GraphicLocation enumeration specifies the type of image which will be painted
    /// on the client surface area based on the graphics type.</summary>
    /// <remarks>
    /// <para>When <see cref="GraphicSkin.GraphicStyle" /> is set to
    /// <see cref="GraphicSkinStyle.SingleImage" />, the <see cref="SingleImage" />
    /// position type is used as the primary field to store the supporting graphic for the
    /// <see cref="IGraphicSkinControl" /> interfaced control.</para>
    /// <para>When <see cref="GraphicSkin.GraphicStyle" /> is set to
    /// <see cref="GraphicSkinStyle.StaticEastWestScaleMiddle" />, the supporting graphics
    /// which should be stored in the <see cref="IGraphicSkinControl" /> interfaced
    /// control's collection should be set as follows:</para>
    /// <list type="Bullet">
    /// <item><see cref="GraphicLocation.StaticLeft" /></item>
    /// <item><see cref="GraphicLocation.ScaleMiddle" /></item>
    /// <item><see cref="GraphicLocation.StaticRight" /></item>
    /// </list>
    /// <para>When <see cref="GraphicSkin.GraphicStyle" /> is set to
    /// <see cref="GraphicSkinStyle.EightBorders" />, the supporting graphics
    /// which should be stored in the <see cref="IGraphicSkinControl" /> interfaced
    /// control's collection should be set as follows:</para>
    /// <list type="Bullet">
    /// <item><see cref="GraphicLocation.TopLeft" /></item>
    /// <item><see cref="GraphicLocation.TopMiddle" /></item>
    /// <item><see cref="GraphicLocation.TopRight" /></item>
    /// <item><see cref="GraphicLocation.BottomLeft" /></item>
    /// <item><see cref="GraphicLocation.BottomMiddle" /></item>
    /// <item><see cref="GraphicLocation.BottomRight" /></item>
    /// <item><see cref="GraphicLocation.LeftMiddle" /></item>
    /// <item><see cref="GraphicLocation.RightMiddle" /></item>
    /// </list>
    /// </remarks>
    public enum GraphicLocation {
        /// <summary>Plain graphic schema; a single image of fixed width and height will stretch according
        /// to the size of the collection.</summary>
        SingleImage = 0,
        /// <summary>The left part of the banded graphic containing a designer logo or an icon; the
        /// <see cref="StaticLeft" /> graphic will not be scaled horizontally or vertically
        /// unlike other textured graphic elements which will prevail in the collection of graphics.
        /// The static left component of the banded graphic will be the first column of the textured
        /// graphic and will always be aligned to the left side of the device surface containing the
        /// <see cref="IGraphicSkinControl" /> interfaced control.</summary>
        StaticLeft = 1,
        /// <summary>The right portion of the graphic which contains an icon or a company logo; this
        /// portion of the graphic will not be scaled or align in any other corner other than the
        /// top right corner of the device surface.</summary>
        StaticRight = 2,
        /// <summary>The central textured graphic which will support horizontal scaling in the device
        /// surface area.</summary>
        ScaleMiddle = 3,
        /// <summary>The uppermost left image support static and dynamic graphic types; when loading a
        /// static graphic, this graphic position type will always align in the upper-left hand corner
        /// of the device surface.</summary>
        TopLeft = 4,
        /// <summary>The uppermost middle image of the three possible top-scaled images; this graphic
        /// can be stretched horizontally like all other images located in the upper third of the
        /// graphic which contains the client view.</summary>
        TopMiddle = 5,
        /// <summary>The uppermost right image of the three possile top-scaled images; this graphic
        /// can be stretched horizontally like all other images located in the upper third of the
        /// graphic which contains the client view.</summary>
        TopRight = 6,
        /// <summary>The image on the far left of the client surface area; this graphic can be
        /// stretched vertically to support different client heights.</summary>
        LeftMiddle = 7,
        /// <summary>The image on the far right of the client surface area; this graphic can be
        /// stretched vertically to support different client heights.</summary>
        RightMiddle = 8,
        /// <summary>The image on the bottom left corner of the client surface area.</summary>
        BottomLeft = 9,
        /// <summary>The image on the bottom right corner of the client surface area.</summary>
        BottomRight = 10,
        /// <summary>The image on the bottom center of the client surface area.</summary>
        BottomMiddle = 11,
        /// <summary>The required graphic for the Consolas label control; it is stored in the Banded graphic
        /// collection even though it is not part of the typical Banded graphic in a <see cref="GraphicSkin" />.</summary>
        /// <remarks>This value cannot be set to another control owning a <b>GraphicSkin</b> because the
        /// colored gradient which is tiled to support the location value of this enumerated member is not supported from outside
        /// the <see cref="GraphicLabel"/> control.</remarks>
        CenterBottom = 12,
        /// <summary>The required graphic for the Consolas label control; it is stored in the Banded graphic
        /// collection even though it is not part of the typical Banded graphic in a <see cref="GraphicSkin" />.</summary>
        /// <remarks>This value cannot be set to another control owning a <b>GraphicSkin</b> because the
        /// colored gradient which is tiled to support the location value of this enumerated member is not supported from outside
        /// the <see cref="GraphicLabel"/> control.</remarks>
        CenterTop = 13
    }
}
