/*
 * Panel whose background is painted by a GraphicSkin instead of the standard panel background. The
 * constructor attaches the skin to the panel and turns on double-buffered user painting.
 * OnPaintBackground hands every background paint to the skin, and the public members forward
 * straight to the skin, so images and style set here are stored and applied there.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace MeltaZo.GarteTra.Controls
{
    /// <summary>
    /// Panel that has both pictures and the ability to have a background image that doesn't tile.
    /// </summary>
    public class GraphicPanel : Panel, IGraphicSkinControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphicPanel"/> class.
        /// </summary>
        public GraphicPanel()
        {
            // The skin subscribes to this panel's SizeChanged in its constructor, so resizing the
            // panel repaints the skinned background.
            m_graphicSkin = new GraphicSkin(this);
            // Double buffering with user painting, and all painting done during WM_PAINT, makes
            // background and foreground render together off-screen, avoiding flicker as the skin
            // repaints the whole background.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Overridden.  Causes the rendering of the background.
        /// </summary>
        /// <param name="pevent">See base class documentation.</param>
        /// <exception cref="ArgumentNullException">pevent is null.</exception>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (pevent == null)
            {
                throw new ArgumentNullException("pevent");
            }

            // The base method is never called, so the skin alone paints the background; with the
            // NoImage style that means a plain BackColor fill.
            m_graphicSkin.PaintBackground(pevent);
        }

        private GraphicSkin m_graphicSkin;

        /// <summary>
        /// Gets or sets the of the packground.
        /// </summary>
        /// <value>The style of the background for the control.</value>
        [Browsable(false)]
        public GraphicSkinStyle GraphicStyle
        {
            get { return m_graphicSkin.GraphicStyle; }
            // Browsable(false) hides the style from the designer's property grid, so it is set in
            // code and stored in the skin.
            set { m_graphicSkin.GraphicStyle = value; }
        }
        
        /// <summary>
        /// Clears a graphic for a given location.
        /// </summary>
        /// <param name="location">The location.</param>
        public void ClearGraphic(GraphicLocation location)
        {
            m_graphicSkin.ClearGraphic(location);
        }

        /// <summary>
        /// Sets the specified graphic.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="image">The image.</param>
        public void SetGraphic(GraphicLocation location, Image image)
        {
            m_graphicSkin.SetGraphic(location, image);
        }

        /// <summary>
        /// Sets the specified graphic.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="image">The image.</param>
        /// <param name="matchHeight">if set to <c>true</c> [match height].</param>
        public void SetGraphic(GraphicLocation location, Image image, bool matchHeight)
        {
            // When matchHeight is true the skin sets this panel's Height to the image height,
            // which raises SizeChanged and a repaint.
            m_graphicSkin.SetGraphic(location, image, matchHeight);
        }
    }
}
