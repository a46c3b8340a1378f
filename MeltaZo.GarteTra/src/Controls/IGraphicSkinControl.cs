using System.Drawing;
using System.Runtime.InteropServices;

namespace MeltaZo.GarteTra.Controls {
    /// <summary>IGraphicSkinControl should be added to controls, such  as a
    /// <see cref="GraphicButton" />, to provide extended graphic skin support to the
    /// control in multiple graphic support styles, such as Unlayered Start Page, Unlayered
    /// Instruction Drivers Installed, and also Layered elements (which are not natively supported
    /// yet are ported into the class for future use).</summary>
    [ComVisible(false)]
    public interface IGraphicSkinControl {
        /// <summary>When using this interface, get or set the graphic location value to store or retrieve
        /// the extended graphic's banding location. Available options include placing all the graphics
        /// in the upper left-hand corner (<see cref="GraphicSkinStyle.SingleImage" />), scaling the top image
        /// but preventing the bottom and middle from scaling in the clientsize (<see cref="GraphicSkinStyle.StaticEastWestScaleMiddle" />)
        /// or scaling all three images vertically and horizontally in the control's client area
        /// (<see cref="GraphicSkinStyle.EightBorders" />).</summary>
        GraphicSkinStyle GraphicStyle { get; set; }

        /// <summary>Erases a specific graphic based on the banding location.</summary>
        /// <param name="location">Location of the graphic that will be used or cleared.</param>
        void ClearGraphic(GraphicLocation location);

        /// <summary>Sets the graphics which will be stored in our collection.</summary>
        /// <param name="location">Location of the graphic that will be used or cleared.</param>
        /// <param name="image">The image which will be loaded from disk and stored in our collection.</param>
        void SetGraphic(GraphicLocation location, Image image);

        /// <summary>Sets the graphics which will be stored in our collection.</summary>
        /// <param name="location">Location of the graphic that will be used or cleared.</param>
        /// <param name="image">The image which will be loaded from disk and stored in our collection.</param>
        /// <param name="matchHeight">Controls whether any images stored in the collection
        /// should be adjusted to match the height of the control.</param>
        void SetGraphic(GraphicLocation location, Image image, bool matchHeight);
    }
}
