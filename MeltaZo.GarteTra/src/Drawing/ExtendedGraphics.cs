/*
 * Static drawing helpers layered on GDI+ for controls: rounded rectangle fill and outline, 3D and
 * plain box borders, greyed image drawing, aspect-preserving image scaling, and icon extraction.
 * Every rounded rectangle overload converts its arguments to floats and funnels into
 * GetRoundedRect, which falls back to a plain rectangle or a capsule at the extreme radii.
 * DrawImageDisabled builds its colour transform once and keeps it in a static field reused by all
 * later calls. CreateAspectProperImage relies on CalculateImageDestination to fit and centre the
 * source. The icon methods take native icon handles from Shell32, copy them into managed Icon
 * objects where needed, and release the handles through User32.
 */
using System;
using System.Text;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Diagnostics.CodeAnalysis;
using MeltaZo.GarteTra.NativeMethods;

namespace MeltaZo.GarteTra.Drawing
{
    /// <summary>
    /// Contains methods that work with some of the basic objects like the Image and GDI.
    /// </summary>
    /// <remarks>
    /// This class is a single point of access to assist in drawing graphics. It is not meant to replace the Graphics class, it is an
    /// extension to the GDI.
    /// </remarks>
    public static class ExtendedGraphics
    {
        /// <summary>
        /// Created lazily by the first DrawImageDisabled call and kept for the life of the process;
        /// every later call reuses the same instance.
        /// </summary>
        private static ImageAttributes SelectedImageAttributes;

        /// <summary>
        /// Fills the round rectangle.
        /// </summary>
        /// <param name="graphics">The canvas.</param>
        /// <param name="brush">The brush - paint.</param>
        /// <param name="left">The left (X) coordinates of the rectangle.</param>
        /// <param name="top">The top (Y) coordinates of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of hte rectangle.</param>
        /// <param name="radius">The radius of the corners.</param>
        /// <exception cref="ArgumentNullException">graphics is null.</exception>
        public static void FillRoundRectangle(Graphics graphics, Brush brush, int left, int top, int width, int height, int radius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            // Widens the integer arguments to floats and forwards to the float overload, which
            // does the actual path building and filling.
            float fleft = Convert.ToSingle(left);
            float ftop = Convert.ToSingle(top);
            float fwidth = Convert.ToSingle(width);
            float fheight = Convert.ToSingle(height);
            float fradius = Convert.ToSingle(radius);
            FillRoundRectangle(graphics, brush, fleft, ftop, fwidth, fheight, fradius);
        }

        /// <summary>
        /// Fills the round rectangle.
        /// </summary>
        /// <param name="graphics">The canvas.</param>
        /// <param name="brush">The brush - paint.</param>
        /// <param name="rectangle">The rectagle.</param>
        /// <param name="radius">The radius of the corners.</param>
        /// <exception cref="ArgumentNullException">graphics is null.</exception>
        public static void FillRoundRectangle(Graphics graphics, Brush brush, Rectangle rectangle, float radius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // The radius is a float, so the integer rectangle fields widen to float, which selects
            // the float overload.
            FillRoundRectangle(graphics, brush, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, radius);
        }

        /// <summary>
        /// Fills the round rectangle.
        /// </summary>
        /// <param name="graphics">The canvas.</param>
        /// <param name="brush">The brush - paint.</param>
        /// <param name="left">The left (X) coordinates of the rectangle.</param>
        /// <param name="top">The top (Y) coordinates of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of hte rectangle.</param>
        /// <param name="radius">The radius of the corners.</param>
        /// <exception cref="ArgumentNullException">graphics is null.</exception>
        public static void FillRoundRectangle(Graphics graphics, Brush brush, float left, float top, float width, float height, float radius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            // A new path is built on every call from the current arguments, so nothing is shared
            // between calls.
            RectangleF rectangle = new RectangleF(left, top, width, height);
            using GraphicsPath graphicsPath = GetRoundedRect(rectangle, radius);
            graphics.FillPath(brush, graphicsPath);            
        }

        /// <summary>
        /// Draws the round rectangle.
        /// </summary>
        /// <param name="graphics">The canvas.</param>
        /// <param name="pen">The pen - draws.</param>
        /// <param name="left">The left (X) coordinates of the rectangle.</param>
        /// <param name="top">The top (Y) coordinates of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of hte rectangle.</param>
        /// <param name="radius">The radius of the corners.</param>
        /// <exception cref="ArgumentNullException">graphics is null.</exception>
        public static void DrawRoundRectangle(Graphics graphics, Pen pen, int left, int top, int width, int height, int radius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            float fleft = Convert.ToSingle(left);
            float ftop = Convert.ToSingle(top);
            float fwidth = Convert.ToSingle(width);
            float fheight = Convert.ToSingle(height);
            float fradius = Convert.ToSingle(radius);
            DrawRoundRectangle(graphics, pen, fleft, ftop, fwidth, fheight, fradius);
        }

        /// <summary>
        /// Draws the round rectangle.
        /// </summary>
        /// <param name="graphics">The canvas.</param>
        /// <param name="pen">The pen - draws.</param>
        /// <param name="rectangle">The rectagle.</param>
        /// <param name="radius">The radius of the corners.</param>
        /// <exception cref="ArgumentNullException">graphics is null.</exception>
        public static void DrawRoundRectangle(Graphics graphics, Pen pen, Rectangle rectangle, int radius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // Passing a float radius together with the integer rectangle fields resolves to the
            // float overload.
            float fradius = Convert.ToSingle(radius);
            DrawRoundRectangle(graphics, pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, fradius);
        }

        /// <summary>
        /// Draws the round rectangle.
        /// </summary>
        /// <param name="graphics">The canvas.</param>
        /// <param name="pen">The pen - draws.</param>
        /// <param name="left">The left (X) coordinates of the rectangle.</param>
        /// <param name="top">The top (Y) coordinates of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of hte rectangle.</param>
        /// <param name="radius">The radius of the corners.</param>
        /// <exception cref="ArgumentNullException">graphics is null.</exception>
        public static void DrawRoundRectangle(Graphics graphics, Pen pen, float left, float top, float width, float height, float radius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            // Builds the same outline path used by the fill overloads, so the drawn border follows
            // the filled shape exactly.
            RectangleF rectangle = new RectangleF(left, top, width, height);
            using GraphicsPath graphicsPath = GetRoundedRect(rectangle, radius);
            graphics.DrawPath(pen, graphicsPath);
            
        }

        /// <summary>
        /// Gets the rounded rectangle.
        /// </summary>
        /// <param name="baseRect">The rectagle.</param>
        /// <param name="radius">The radius of the corners.</param>
        /// <returns>The path that defines the corners.</returns>
        public static GraphicsPath GetRoundedRect(RectangleF baseRect, float radius)
        {
            // if corner radius is less than or equal to zero, return the original rectangle
            if (radius <= 0.0F)
            {
                // A radius of zero or less gives a plain closed rectangle with square corners.
                GraphicsPath rectanglePath = new GraphicsPath();
                rectanglePath.AddRectangle(baseRect);
                rectanglePath.CloseFigure();
                return rectanglePath;
            }

            // if the corner radius is greater than or equal to half the width, or height (whichever is shorter) then return a capsule instead of a lozenge
            if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0)
            {
                // Once the radius reaches half the shorter side, corner arcs would overlap, so the
                // shorter side becomes a full semicircle; for a 100 by 40 rectangle any radius of
                // 20 or more takes this branch.
                return GetCapsule(baseRect);
            }

            // create the arc for the rectangle sides and declare a graphics path object for the drawing
            float diameter = radius * 2.0F;
            // Each corner arc lies in a square whose side is twice the radius; this square starts
            // at the rectangle's top-left and is moved to each corner in turn.
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            GraphicsPath path = new GraphicsPath();

            // top left arc 
            path.AddArc(arc, 180, 90);

            // top right arc
            arc.X = baseRect.Right - diameter;
            // Angles run clockwise on screen because the y axis points down, so the four 90 degree
            // sweeps go top-left, top-right, bottom-right, bottom-left; moving only X or only Y
            // between arcs slides the square along one side at a time.
            path.AddArc(arc, 270, 90);

            // bottom right arc
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // bottom left arc
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);

            // Closing the figure adds the final straight left side from the bottom-left arc back
            // to the start of the top-left arc.
            path.CloseFigure();
            return path;
        }

        private static GraphicsPath GetCapsule(RectangleF baseRect)
        {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try
            {
                // For a wider shape the height becomes the diameter of the end caps: a left
                // semicircle sweeping from 90 to 270 degrees, then a right one from 270 through
                // 90, joined by straight top and bottom lines.
                if (baseRect.Width > baseRect.Height)
                {
                    // return horizontal capsule
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    // return vertical capsule
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // A taller shape uses the width as the diameter, with the top cap sweeping
                    // from 180 through 360 and the bottom cap from 0 through 180.
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    // return circle
                    path.AddEllipse(baseRect);
                }
            }
            finally
            {
                // The finally block closes the figure even if adding an arc throws, so the path
                // holds a closed shape whenever it is returned.
                path.CloseFigure();
            }
            return path;
        }

        /// <summary>
        /// Draws an image using a diabled state.
        /// </summary>
        /// <param name="graphics">The graphics canvas.</param>
        /// <param name="image">The image to draw.</param>
        /// <param name="destinationRectangle">The bounds to draw the image in.</param>
        /// <exception cref="ArgumentNullException">graphics is null.</exception>
        /// <exception cref="ArgumentNullException">image is null.</exception>
        public static void DrawImageDisabled(Graphics graphics, Image image,
           Rectangle destinationRectangle)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (image == null)
            {
                throw new ArgumentNullException("image");
            }
            
            // The colour matrix is built only on the first call and is shared by all later ones.
            if(SelectedImageAttributes == null)
            {
            
                // In this 5 by 5 matrix each row weights one input channel (red, green, blue,
                // alpha, then a constant term), and the first three columns are identical, so red,
                // green and blue all come out as the same weighted sum; the result is grey,
                // lightened by the 0.38 offset in the last row, while alpha passes through
                // unchanged.
                float[][] matrixItems ={
                                  new float[] {.2125f, .2125f, .2125f, 0, 0},
                                  new float[] {.2577f, .2577f, .2577f, 0, 0},
                                  new float[] {.0361f, .0361f, .0361f, 0, 0},
                                  new float[] {0, 0, 0, 1, 0},
                                  new float[] {.38f, .38f, .38f, 0, 1}};

                ColorMatrix colorMatrix = new ColorMatrix(matrixItems);

                SelectedImageAttributes = new ImageAttributes();
                // The colour key is cleared so no colour range is made transparent; only the
                // matrix changes the pixels.
                SelectedImageAttributes.ClearColorKey();
                SelectedImageAttributes.SetColorMatrix(colorMatrix);
            }
            

            // The whole source image is stretched into the destination rectangle through the
            // greying attributes.
            graphics.DrawImage(image, destinationRectangle, 0, 0,
               image.Width, image.Height, GraphicsUnit.Pixel, 
               SelectedImageAttributes);
        }

        /// <summary>
        /// Paints an image and maintains it's aspect ratio.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        /// <param name="targetSize">The size of our drawing canvas.</param>
        /// <returns>The image properly sized.</returns>
        /// <exception cref="ArgumentNullException">image is null.</exception>
        public static Image CreateAspectProperImage(Image image, Size targetSize)
        {
            // A new Bitmap of this size defaults to 32 bits per pixel with alpha and starts fully
            // transparent, so areas the scaled image does not cover stay transparent; a zero width
            // or height makes the constructor throw.
            Image drawBitmap = new Bitmap(targetSize.Width, targetSize.Height);
            if (drawBitmap == null)
            {
                return null;
            }

            using Graphics g = Graphics.FromImage(drawBitmap);
            if (g == null)
            {
                return null;
            }            
            // Sets the highest smoothing and interpolation modes, trading speed for smoother
            // resampling when the source is scaled.
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            // The destination keeps the source's proportions and is centred on the canvas.
            Rectangle destination = CalculateImageDestination(image, targetSize);
            g.DrawImage(image, destination, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);

            if (drawBitmap == null)
            {
                return null;
            }

            // The caller receives a new bitmap and owns it, separate from the source image.
            return drawBitmap;
        }

        /// <summary>
        /// Draws a 3D box.
        /// </summary>
        /// <param name="canvas">Graphics canvas.</param>
        /// <param name="borderStyle">Type of 3D border.</param>
        /// <param name="rectangle">Rectangle to draw it around.</param>
        /// <param name="borderWidth">How many layers of border to draw.</param>
        /// <exception cref="ArgumentNullException">canvas is null.</exception>
        public static void Draw3DBox(Graphics canvas, Border3DStyle borderStyle, Rectangle rectangle, int borderWidth)
        {
            if (canvas == null)
            {
                throw new ArgumentNullException("canvas");
            }

            // A Flat style draws nothing at all.
            if (borderStyle == Border3DStyle.Flat)
            {
                return;
            }

            // Each pass draws one ring, moved one pixel inward per pass, so borderWidth is the
            // number of rings; zero or less draws nothing. For a 10 by 10 rectangle at the origin,
            // pass 0 draws (8,0) to (0,0) to (0,8) and then (9,1) to (9,9) to (1,9).
            for (int z = 0; z < borderWidth; ++z)
            {
                PointF[] topLeft = new PointF[] { 
                new PointF ( rectangle.Right - 2 - z, rectangle.Top + z),
                new PointF ( rectangle.Left + z, rectangle.Top + z),
                new PointF (rectangle.Left + z, rectangle.Bottom - 2 - z) };

                // Sunken puts the dark colour on the top-left and the light colour on the
                // bottom-right, and Raised swaps them.
                KnownColor firstColorKnown, secondColorKnown;
                // determine 3d color
                if (borderStyle == Border3DStyle.Sunken)
                {
                    firstColorKnown = KnownColor.ControlDarkDark;
                    secondColorKnown = KnownColor.ControlLightLight;
                }
                else if (borderStyle == Border3DStyle.Raised)
                {
                    firstColorKnown = KnownColor.ControlLightLight;
                    secondColorKnown = KnownColor.ControlDarkDark;
                }
                else
                {
                    // Any style other than Sunken, Raised or Flat returns during the first pass,
                    // before any line is drawn.
                    return;
                }
                // draw lines
                using Pen firstPen = new Pen(Color.FromKnownColor(firstColorKnown));
                canvas.DrawLines(firstPen, topLeft);

                PointF[] bottomRight = new PointF[] { 
                new PointF (rectangle.Right - 1 - z, rectangle.Top + 1 + z),
                new PointF (rectangle.Right - 1 - z, rectangle.Bottom - 1 - z),
                new PointF (rectangle.Left + 1 + z, rectangle.Bottom - 1 - z)};
                // The bottom-right polyline begins one pixel below the top-left one's start and
                // ends one pixel right of its end, so the two colours meet without overlapping at
                // the corners.
                using Pen secondPen = new Pen(Color.FromKnownColor(secondColorKnown));
                canvas.DrawLines(secondPen, bottomRight);
            }
        }

        /// <summary>
        /// Draws a 3D box.
        /// </summary>
        /// <param name="canvas">Graphics canvas.</param>
        /// <param name="borderStyle">Type of 3D border.</param>
        /// <param name="width">Rectangle width to draw it around.</param>
        /// <param name="height">Rectangle height to draw it around.</param>
        /// <param name="borderWidth">How many layers of border to draw.</param>
        /// <exception cref="ArgumentNullException">canvas is null.</exception>
        public static void Draw3DBox(Graphics canvas, Border3DStyle borderStyle, int width, int height, int borderWidth)
        {
            // Places the rectangle at the canvas origin, which suits drawing a border around a
            // control's whole client area.
            Draw3DBox(canvas, borderStyle, new Rectangle(0, 0, width, height), borderWidth);
        }

        /// <summary>
        /// Draws a black box around a graphics control.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        /// <param name="rectangle">The rectangle of were to draw.</param>
        /// <param name="borderWidth">How wide of a box.</param>
        /// <exception cref="ArgumentNullException">canvas is null.</exception>
        public static void DrawBox(Graphics canvas, Rectangle rectangle, int borderWidth)
        {
            if (canvas == null)
            {
                throw new ArgumentNullException("canvas");
            }

            // Uses the same ring geometry as Draw3DBox, but both polylines use ControlDarkDark,
            // giving a uniform dark outline borderWidth pixels thick.
            for (int z = 0; z < borderWidth; ++z)
            {
                PointF[] topLeft = new PointF[] { 
                new PointF ( rectangle.Right - 2 - z, rectangle.Top + z),
                new PointF ( rectangle.Left + z, rectangle.Top + z),
                new PointF (rectangle.Left + z, rectangle.Bottom - 2 - z) };

                KnownColor firstColorKnown, secondColorKnown;
                firstColorKnown = KnownColor.ControlDarkDark;
                secondColorKnown = KnownColor.ControlDarkDark;

                using Pen firstPen = new Pen(Color.FromKnownColor(firstColorKnown));
                canvas.DrawLines(firstPen, topLeft);

                PointF[] bottomRight = new PointF[] { 
                new PointF (rectangle.Right - 1 - z, rectangle.Top + 1 + z),
                new PointF (rectangle.Right - 1 - z, rectangle.Bottom - 1 - z),
                new PointF (rectangle.Left + 1 + z, rectangle.Bottom - 1 - z)};
                using Pen secondPen = new Pen(Color.FromKnownColor(secondColorKnown));
                canvas.DrawLines(secondPen, bottomRight);
            }
        }

        private static Rectangle CalculateImageDestination(Image image, Size targetSize)
        {            
            int width, height;
            Rectangle destinationPosition = new Rectangle();

            // The side of the source that is longer relative to the target is stretched to match
            // it, and the other side follows the source ratio, so the image fits inside the
            // target; a source of the target's proportions takes the else branch and fills the
            // target height.
            if ((long)image.Width * targetSize.Height > (long)image.Height * targetSize.Width)
            {
                // keep x dimension constant, shrink y according to aspect ratio
                float ratio = (float)image.Height / image.Width;
                width = targetSize.Width;
                height = Convert.ToInt32(width * ratio);
                // Integer halves centre the result; a 200 by 100 image on a 100 by 100 target
                // gives ratio 0.5, width 100 and height 50, placed at (0, 25).
                destinationPosition = new Rectangle(
                    (targetSize.Width / 2) - (width / 2),
                    (targetSize.Height / 2) - (height / 2), width, height);
            }
            else
            {
                // keep y dimension constant, shrink x according to aspect ratio
                float ratio = (float)image.Width / image.Height;                
                height = targetSize.Height;
                width = Convert.ToInt32(height * ratio);
                // For a 100 by 200 image on a 100 by 100 target, the ratio is 0.5, height 100 and
                // width 50, placed at (25, 0).
                destinationPosition = new Rectangle((targetSize.Width / 2) - (width / 2),
                    (targetSize.Height / 2) - (height / 2), width, height);
            }

            return destinationPosition;
        }      
        
        /// <summary>
        /// Extracts an icon from a file using the file's path and index of the icon.
        /// </summary>
        /// <param name="file">The file where you want to extract the icon from.</param>
        /// <param name="index">The index of the icon wanted.</param>
        /// <returns>The icon if found, null otherwise.</returns>
        public static Icon ExtractIcon(string file, int index)
        {
            // A zero handle means the call found no icon at that index in the file, and the method
            // then returns null.
            IntPtr iconHandle = Shell32.ExtractIcon(IntPtr.Zero, file, index);
            if (iconHandle == IntPtr.Zero)
            {
                return null;
            }

            // Icon.FromHandle does not take ownership of the native handle, so the icon is cloned
            // into an independent object before the handle is destroyed; the returned icon stays
            // valid afterwards.
            Icon icon = (Icon)Icon.FromHandle(iconHandle).Clone();
            User32.DestroyIcon(iconHandle);

            return icon;
        }

        /// <summary>
        /// Extracts an icon from a full filepath.
        /// </summary>
        /// <param name="file">The file that has the icon.</param>
        /// <returns>The icon if it exists, null otherwise.</returns>
        public static Icon ExtractAssociatedIcon(string file)
        {
            StringBuilder path = new StringBuilder (file, 260);
            int index;
            // The path goes in as a StringBuilder because the native call can write back into the
            // buffer, and index receives the icon's position in whatever file the icon came from.
            IntPtr iconHandle = Shell32.ExtractAssociatedIcon(IntPtr.Zero, path, out index);
            if(iconHandle == IntPtr.Zero)
            {
                return null;
            }

            Icon icon = (Icon)Icon.FromHandle(iconHandle).Clone();
            User32.DestroyIcon(iconHandle);

            return icon;
        }

        /// <summary>
        /// Extracts the icon associated with a file extension.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <param name="index">The resulting index of the icon.</param>
        /// <returns>The exe where this icon came from.</returns>
        public static string ExtractAssociatedIcon(string extension, out int index)
        {
            // Builds a file name from the prefix and the extension so the lookup is driven by the
            // extension alone; the MAX_PATH (260) capacity leaves room for the call to write a
            // longer path back into the buffer.
            StringBuilder path = new StringBuilder("Abc" + extension, 260);
            IntPtr iconHandle = Shell32.ExtractAssociatedIcon(IntPtr.Zero, path, out index);
            if (iconHandle == IntPtr.Zero)
            {
                return null;
            }
            // Only the buffer contents are needed here, so the handle is destroyed right away; the
            // method returns whatever path the call left in the buffer.
            User32.DestroyIcon(iconHandle);

            return path.ToString();
        }
    }
}
