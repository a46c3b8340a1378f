/*
 * A Windows Forms Label whose background is drawn by a GraphicSkin instead of the usual BackColor
 * fill. The constructor creates the skin, bound to this control, and switches on user painting
 * with double buffering, so all drawing happens during WM_PAINT. OnPaintBackground hands the paint
 * event to the skin. The style and image members of IGraphicSkinControl pass straight through to
 * that same skin instance, so the control holds no image state of its own.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing;

namespace MeltaZo.GarteTra.Controls {
    /// <summary>Provides the ability to place an image in the background of a control's surface
    /// supporting either the entire client area as a graphic skin or the backdrop only
    /// containing the text itself.</summary>
    /// <remarks>This class is based off the standard <see cref="Label" /> control, but extends
    /// its background painting support with the <see cref="GraphicSkin" /> class.</remarks>
    public class GraphicLabel : Label, IGraphicSkinControl {
        #region Custom background (GraphicSkin based)

        /// <summary>
        /// This field is assigned only in the constructor. The paint path and every skin member use
        /// this one instance.
        /// </summary>
        private GraphicSkin m_graphicSkin;

        /// <summary>Creates a new instance of the <b>GraphicLabel</b> class using default constructors
        /// which inherits the standard label class with added support for graphic booleans with
        /// graphic banding.</summary>
        /// <remarks>The constructor initalizes double buffering and sets the background painting
        /// mode to true to create a skinnable user interface.</remarks>
        public GraphicLabel() {
            // The skin receives this control so it can paint against it. It is created before any
            // other member can read it.
            m_graphicSkin = new GraphicSkin(this);
            // AllPaintingInWmPaint makes the control skip WM_ERASEBKGND and paint its background
            // from WM_PAINT. Together with UserPaint and DoubleBuffer, this draws background and
            // text into one off-screen buffer to reduce flicker.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>Overrides the control.PaintBackground method to paint any controls
        /// on top of the control's background.</summary>
        /// <param name="pevent">The paint event data.</param>
        protected override void OnPaintBackground(PaintEventArgs pevent) {
            // The null check comes before the skin call, so a missing event object fails here with
            // the parameter named.
            if (pevent == null) {
                throw new ArgumentNullException("pevent");
            }
            // base.OnPaintBackground is not called, so the skin is the only source of the
            // background. The Label text is still drawn by the inherited OnPaint.
            m_graphicSkin.PaintBackground(pevent);
        }

        #endregion

        #region Graphic skin

        /// <summary>When using this class, get or set the graphic location value to store or
        /// retrieve the extended graphic's banding location.</summary>
        /// <value>Available options include placing all the graphics in the upper left-hand
        /// corner (<see cref="GraphicSkinStyle.SingleImage" />), scaling the top image but
        /// preventing the bottom and middle from scaling in the clientsize
        /// (<see cref="GraphicSkinStyle.StaticEastWestScaleMiddle" />) or scaling all three
        /// images vertically and horizontally in the control's client area
        /// (<see cref="GraphicSkinStyle.EightBorders" />).</value>
        public GraphicSkinStyle GraphicStyle {
            get {
                return m_graphicSkin.GraphicStyle;
            }
            set {
                // The value is stored in the skin. How images are laid out for each style is
                // decided there.
                m_graphicSkin.GraphicStyle = value;
            }
        }

        /// <summary>Erases a specific graphic based on the banding location.</summary>
        /// <param name="location">Location of the graphic that will be used or cleared.</param>
        public void ClearGraphic(GraphicLocation location) {
            // Clearing is done entirely by the skin for the given location.
            m_graphicSkin.ClearGraphic(location);
        }

        /// <summary>Sets the graphics which will be stored in our collection.</summary>
        /// <param name="location">Location of the graphic that will be used or cleared.</param>
        /// <param name="image">The image which will be loaded from disk and stored in our collection.</param>
        /// <exception cref="ArgumentException">The <paramref name="location"/> value must be between
        /// <see cref="GraphicLocation.TopLeft" /> and <see cref="GraphicLocation.RightMiddle" />
        /// because the method overload contract above only supports getting a static image, not one which
        /// can be scaled in the middle of a banded image.</exception>
        public void SetGraphic(GraphicLocation location, Image image) {
            // Any exception thrown by the skin for an unsupported location reaches the caller
            // unchanged.
            m_graphicSkin.SetGraphic(location, image);
        }

        /// <summary>Sets the graphics which will be stored in our collection.</summary>
        /// <param name="location">Location of the graphic that will be used or cleared.</param>
        /// <param name="image">The image which will be loaded from disk and stored in our collection.</param>
        /// <param name="matchHeight">Controls whether any images stored in the collection
        /// should be adjusted to match the height of the control.</param>
        /// <exception cref="ArgumentException">The <paramref name="location"/> value must be between
        /// <see cref="GraphicLocation.TopLeft" /> and <see cref="GraphicLocation.RightMiddle" />
        /// because the method overload contract above only supports getting a static image, not one which
        /// can be scaled in the middle of a banded image.</exception>
        public void SetGraphic(GraphicLocation location, Image image, Boolean matchHeight) {
            // The matchHeight flag is passed through unchanged. Any resizing is done by the skin.
            m_graphicSkin.SetGraphic(location, image, matchHeight);
        }

        #endregion
    }
}
