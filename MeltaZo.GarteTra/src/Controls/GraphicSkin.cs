/*
 * Paints a Windows Forms control's background from a keyed set of skin images and repaints it
 * whenever the control is resized. Callers register images per GraphicLocation with SetGraphic,
 * choose a GraphicStyle, and have the owning control's background-paint handler call
 * PaintBackground. The style picks the painter: one stretched image, fixed left and right caps
 * around a stretched middle, a plain BackColor fill, or edges and corners laid over a plain fill.
 * All painters read the same image dictionary and the wrapped control's current client size, so
 * images can be changed at any time and take effect on the next paint.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using System.Windows.Forms;
using MeltaZo.GarteTra.Properties;

namespace MeltaZo.GarteTra.Controls
{
    /// <summary>
    /// This class encapsulates a <c>System.Windows.Forms.Control</c> and provides skin capability to it.
    /// There are several skining options. The skin is applied when the control is painting its background.
    /// </summary>
    public class GraphicSkin : IGraphicSkinControl
    {
        /// <summary>
        /// The control whose background is painted and whose size and BackColor drive every layout;
        /// it is set once in the constructor and never replaced.
        /// </summary>
        Control m_control;

        /// <summary>
        /// Initializes a new instance of the <c>GraphicSkin</c> class.
        /// </summary>
        /// <param name="control">The control that is going to used this class to apply a skin.</param>
        public GraphicSkin(Control control)
        {
            // The null check runs before the event subscription, so a null control fails right
            // away instead of on the first paint.
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            m_control = control;
            // Stretched and edge-anchored pieces depend on the client size, so every resize forces
            // a full repaint; this subscription is never removed and lives as long as the control
            // does.
            m_control.SizeChanged += new EventHandler(Control_SizeChanged);
        }

        /// <summary>
        /// Sets the image for a given location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="image">The image.</param>
        public void SetGraphic(GraphicLocation location, Image image)
        {
            // Same as the three-argument overload with matchHeight false, so the control keeps its
            // current height.
            SetGraphic(location, image, false);
        }

        /// <summary>
        /// Gets or sets the skining style for the control.
        /// </summary>
        /// <value>The skining style for the control.</value>
        public GraphicSkinStyle GraphicStyle
        {
            get { return m_graphicStyle; }
            set { m_graphicStyle = value; }
        }
        /// <summary>
        /// Left at the enum's default until set; PaintBackground reads it on every paint, so
        /// changing it takes effect on the next repaint.
        /// </summary>
        GraphicSkinStyle m_graphicStyle;

        /// <summary>
        /// Sets the image for a given location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="image">The image.</param>
        /// <param name="matchHeight">if set to <c>true</c> [match height].</param>
        public void SetGraphic(GraphicLocation location, Image image, bool matchHeight)
        {
            if(image == null)
            {
                throw new ArgumentNullException("image");
            }

            // The indexer assignment replaces any image already stored at this location instead of
            // throwing on a duplicate key; the image is kept by reference and this class never
            // disposes it.
            m_graphics[location] = image;
            if(matchHeight)
            {
                // Resizing the control raises SizeChanged, which invalidates it, so matching the
                // height also triggers a repaint.
                m_control.Height = image.Height;
            }
        }

        /// <summary>
        /// Clears the graphic for a given location.
        /// </summary>
        /// <param name="location">The location.</param>
        public void ClearGraphic(GraphicLocation location)
        {
            // Removing a location that was never set does nothing.
            m_graphics.Remove(location);
        }        

        /// <summary>
        /// One image per location; painters either index it directly or look it up through
        /// GetGraphic, which yields null for an absent key.
        /// </summary>
        private Dictionary<GraphicLocation, Image> m_graphics = new Dictionary<GraphicLocation, Image>();

        /// <summary>
        /// Paints the skin.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        public void PaintBackground(PaintEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Only the chosen style's images are read, so images stored under other locations are
            // ignored until the style changes.
            switch (m_graphicStyle)
            {
                case GraphicSkinStyle.SingleImage:
                {
                    HandleSingleImage(e.Graphics);
                    break;
                }

                case GraphicSkinStyle.StaticEastWestScaleMiddle:
                {
                    HandleEastWest(e.Graphics);
                    break;
                }

                case GraphicSkinStyle.NoImage:
                {
                    // NoImage paints only the control's BackColor over the whole client area.
                    FillWindowBackground(e.Graphics);
                    break;
                }

                case GraphicSkinStyle.EightBorders:
                {
                    // The plain fill runs first so any area the eight pieces leave uncovered,
                    // including the interior, shows BackColor rather than stale pixels.
                    FillWindowBackground(e.Graphics);
                    HandleEightPieces(e.Graphics);
                    break;
                }

                default:
                {
                    // Any other style value paints nothing at all.
                    break;
                }
            }
        }

        private void Control_SizeChanged(object sender, EventArgs e)
        {
            m_control.Invalidate();
        }

        /// <summary>
        /// Fills the window background. No skinning is done. The simple background color of the control is filled.
        /// </summary>
        /// <param name="graphics">The graphics class.</param>
        protected virtual void FillWindowBackground(Graphics graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            // The brush is created per call and disposed by the using block, so nothing is cached
            // between paints.
            using (Brush brush = new SolidBrush(m_control.BackColor))
            {
                graphics.FillRectangle(brush, m_control.ClientRectangle);
            }
        }

        private void HandleSingleImage(Graphics graphics)
        {
            // Indexes the dictionary directly, so if no SingleImage was set this throws
            // KeyNotFoundException instead of painting; the image is stretched to the full client
            // rectangle without keeping its proportions.
            graphics.DrawImage(m_graphics[GraphicLocation.SingleImage], m_control.ClientRectangle);
        }

        private Image GetGraphic(GraphicLocation location)
        {
            // Returns null for an unset location so callers can skip optional pieces.
            if (m_graphics.ContainsKey(location))
            {
                return m_graphics[location];
            }
            return null;
        }

        private void HandleEastWest(Graphics graphics)
        {
            Image leftImage = GetGraphic(GraphicLocation.StaticLeft);
            Image rightImage = GetGraphic(GraphicLocation.StaticRight);
            Image scaleImage = GetGraphic(GraphicLocation.ScaleMiddle);            
            Image bottomImage = GetGraphic(GraphicLocation.CenterBottom);
            
            // The three horizontal pieces are required for this style; the bottom image is
            // optional and checked later.
            if (leftImage == null || rightImage == null || scaleImage == null)
            {
                throw new TaldarenException(Resources.Exc_GraphicPanel_HandleEastWest_UnidentifiedImage);
            }

            // The middle spans the gap between the caps and is stretched to full height; for a 300
            // pixel wide client with a 20 pixel left and 30 pixel right image it is drawn at x 20
            // with width 250.
            Rectangle destination = new Rectangle(leftImage.Width, 0, m_control.ClientRectangle.Width - (rightImage.Width + leftImage.Width), m_control.ClientRectangle.Height);
            graphics.DrawImage(scaleImage, destination, 0, 0, scaleImage.Width - 1, scaleImage.Height, GraphicsUnit.Pixel);

            // The caps are drawn after the middle, so they sit on top of it; each keeps its own
            // width but is stretched to the client height.
            destination = new Rectangle(0, 0, leftImage.Width, m_control.ClientRectangle.Height);
            graphics.DrawImage(leftImage, destination, new Rectangle(0, 0, leftImage.Width, leftImage.Height), GraphicsUnit.Pixel);

            destination = new Rectangle(m_control.ClientRectangle.Width - rightImage.Width, 0, rightImage.Width, m_control.ClientRectangle.Height);
            graphics.DrawImage(rightImage, destination, new Rectangle(0, 0, rightImage.Width, rightImage.Height), GraphicsUnit.Pixel);

            if (bottomImage != null)
            {
                // Integer halves centre the bottom image horizontally, and it sits flush against
                // the bottom edge at its natural size; in a 300 by 100 client a 40 by 10 image
                // lands at (130, 90).
                destination = new Rectangle((m_control.ClientSize.Width / 2) - (bottomImage.Width / 2), m_control.ClientSize.Height - bottomImage.Height, bottomImage.Width, bottomImage.Height);
                graphics.DrawImage(bottomImage, destination, new Rectangle(0, 0, bottomImage.Width, bottomImage.Height), GraphicsUnit.Pixel);
            }
        }

        private void HandleEightPieces(Graphics graphics)
        {
            Image topLeft = GetGraphic(GraphicLocation.TopLeft);
            Image topRight = GetGraphic(GraphicLocation.TopRight);
            Image topMiddle = GetGraphic(GraphicLocation.TopMiddle);
            Image leftMiddle = GetGraphic(GraphicLocation.LeftMiddle);
            Image rightMiddle = GetGraphic(GraphicLocation.RightMiddle);
            Image bottomLeft = GetGraphic(GraphicLocation.BottomLeft);
            Image bottomRight = GetGraphic(GraphicLocation.BottomRight);
            Image bottomMiddle = GetGraphic(GraphicLocation.BottomMiddle);
            Image center = GetGraphic(GraphicLocation.CenterTop);

            Rectangle destination;
            // Edges go first, each stretched along its side to the full client width or height
            // while keeping its own thickness, so the corners drawn afterwards cover the edge ends
            // where they overlap.
            if(topMiddle != null)
            {
                destination = new Rectangle(0, 0, m_control.ClientRectangle.Width, topMiddle.Height);
                graphics.DrawImage(topMiddle, destination, 
                    new Rectangle(0, 0, topMiddle.Width - 1, topMiddle.Height), GraphicsUnit.Pixel);
            }
            if(bottomMiddle != null)
            {
                destination = new Rectangle(0, m_control.ClientRectangle.Height - bottomMiddle.Height, 
                    m_control.ClientRectangle.Width, bottomMiddle.Height);
                graphics.DrawImage(bottomMiddle, destination,
                    new Rectangle(0, 0, bottomMiddle.Width - 1, bottomMiddle.Height), GraphicsUnit.Pixel);
            }
            if(leftMiddle != null)
            {
                destination = new Rectangle(0, 0, leftMiddle.Width, m_control.ClientRectangle.Height);
                graphics.DrawImage(leftMiddle, destination,
                    new Rectangle(0, 0, leftMiddle.Width, leftMiddle.Height - 1), GraphicsUnit.Pixel);
            }
            if(rightMiddle != null)
            {
                destination = new Rectangle(m_control.ClientRectangle.Width - rightMiddle.Width, 0, rightMiddle.Width, m_control.ClientRectangle.Height);
                graphics.DrawImage(rightMiddle, destination, 
                    new Rectangle(0, 0, rightMiddle.Width, rightMiddle.Height - 1), GraphicsUnit.Pixel);
            }
            // Corners are drawn at their natural size, anchored to their own corner of the client
            // rectangle; any piece left unset is skipped.
            if(topLeft != null)
            {
                destination = new Rectangle(0, 0, topLeft.Width, topLeft.Height);
                graphics.DrawImage(topLeft, destination, new Rectangle(0, 0, topLeft.Width, topLeft.Height), GraphicsUnit.Pixel);
            }
            if(topRight != null)
            {
                destination = new Rectangle(m_control.ClientRectangle.Width - topRight.Width, 0, topRight.Width, topRight.Height);
                graphics.DrawImage(topRight, destination, new Rectangle(0, 0, topRight.Width, topRight.Height), GraphicsUnit.Pixel);
            }
            if(bottomLeft != null)
            {
                destination = new Rectangle(0, m_control.ClientRectangle.Height - bottomLeft.Height, bottomLeft.Width, bottomLeft.Height);
                graphics.DrawImage(bottomLeft, destination, new Rectangle(0, 0, bottomLeft.Width, bottomLeft.Height), GraphicsUnit.Pixel);
            }
            if(bottomRight != null)
            {
                destination = new Rectangle(m_control.ClientRectangle.Width - bottomRight.Width, m_control.ClientRectangle.Height - bottomRight.Height, bottomRight.Width, bottomRight.Height);
                graphics.DrawImage(bottomRight, destination, new Rectangle(0, 0, bottomRight.Width, bottomRight.Height), GraphicsUnit.Pixel);
            }
            if(center != null)
            {
                // The CenterTop image is drawn last, so it lies over the top edge, centred
                // horizontally using integer halves at its natural size.
                destination = new Rectangle((m_control.ClientSize.Width / 2) - (center.Width / 2), 0, center.Width, center.Height);
                graphics.DrawImage(center, destination, new Rectangle(0, 0, center.Width, center.Height), GraphicsUnit.Pixel);
            }
        }
    }
}
