using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MeltaZo.GarteTra.Controls
{
    /// <summary>
    /// This control displays a string-based status indicator that is able to reflect 
    /// the user's password strength. There are five possible password strength ratings: Unrated,
    /// Weak, Medium, Strong, and Best.
    /// </summary>
    public class PasswordStrengthIndicator : Control
    {
        private PasswordStrength passwordStrength;

        /// <summary>
        /// Gets or sets the password strength rating; this value manipulates
        /// the text and coloring associated with the indicator.
        /// </summary>
        public PasswordStrength PasswordStrength 
        {
            get { return passwordStrength; }
            set { passwordStrength = value; Invalidate(); }
        }

        private GraphicsPath roundedBorderPath = new GraphicsPath();

        public PasswordStrengthIndicator()
            : base()
        {
            InitializeComponent();
        }

        public PasswordStrengthIndicator(IContainer container) 
            : base()
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            container.Add(this);

            InitializeComponent();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            Invalidate();
            base.OnSizeChanged(e);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // set the bounding rectangle using the client area
            Rectangle boundaryRect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            
            // create the rounded rectangle path (for a given bounding rectangle and path), freeing
            // the one from the last paint
            roundedBorderPath.Dispose();
            roundedBorderPath = MeltaZo.GarteTra.Drawing.ExtendedGraphics.GetRoundedRect(boundaryRect, 5);

            // Set the smoothing mode to antialias the shapes. This will smooth out the
            // jagged edges of the lines.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            float multiplier = 0f;
            Color selectedColor = Color.White;
            string displayText = String.Empty;

            switch (passwordStrength)
            {
                case PasswordStrength.Unrated:
                    displayText = Properties.Resources.PasswordStrength_Unrated;
                    break;
                case PasswordStrength.Weak:
                    selectedColor = Color.LightPink;
                    multiplier = .25f;
                    displayText = Properties.Resources.PasswordStrength_Weak;
                    break;
                case PasswordStrength.Medium:
                    selectedColor = Color.LightYellow;
                    multiplier = .5f;
                    displayText = Properties.Resources.PasswordStrength_Medium;
                    break;
                case PasswordStrength.Strong:
                    selectedColor = Color.LightBlue;
                    multiplier = .75f;
                    displayText = Properties.Resources.PasswordStrength_Strong;
                    break;
                case PasswordStrength.Best:
                    selectedColor = Color.LightGreen;
                    multiplier = 1f;
                    displayText = Properties.Resources.PasswordStrength_Best;
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }

            // create the rectangle that qualifies the clip area; this will be a multiple of the width depending
            // on the strength of given password
            Rectangle clipRect = new Rectangle(0, 0, (int)((this.Width - 1) * multiplier), this.Height - 1);

            // set the clip region to only the area that qualifies the password's strength - of which denotes how much to paint
            e.Graphics.SetClip(clipRect);
            
            // fill the rounded rectangle with the given selected color
            using (Brush b = new SolidBrush(selectedColor))
            {
                e.Graphics.FillPath(b, roundedBorderPath);
            }
            
            // reset the clip region, so we may draw the rectangle border
            e.Graphics.ResetClip();

            // draw the rounded rectangle border
            e.Graphics.DrawPath(SystemPens.ControlDark, roundedBorderPath);

            // create a string format specifier to format our text
            using StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            e.Graphics.DrawString(displayText, this.Font, Brushes.Black, boundaryRect, sf);

            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                roundedBorderPath.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Support

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
