using System;
using System.ComponentModel;
using System.Drawing;

namespace MeltaZo.GarteTra.Controls
{
	/// <summary>
	/// Button control
	/// </summary>
	public class ControlButton
	{
		/// <summary>
		/// Create ControlButton
		/// </summary>
		public ControlButton()
		{
		}

		/// <summary>
		/// Images for each button state
		/// </summary>
		private System.Drawing.Image[] m_images = new System.Drawing.Image[3];	// images

		/// <summary>
		/// Whether the button is drawn
		/// </summary>
		private bool m_visible = true;			// visible

		/// <summary>
		/// Current button state
		/// </summary>
		private ControlButtonState m_state;		// state

		/// <summary>
		/// Control boundary
		/// </summary>
		private System.Drawing.Rectangle m_bounds = new Rectangle();

		/// <summary>
		/// Whether the button is visible
		/// </summary>
		public bool Visible
		{
			get {return m_visible;}
			set {m_visible = value;}
		}

		/// <summary>
		/// Current button state
		/// </summary>
		public ControlButtonState State
		{
			get {return m_state;}
			set {m_state = value;}
		}

		/// <summary>
		/// Control position
		/// </summary>
		public Point Location
		{
			set 
			{	
				m_bounds.Location = value;
			}
			get {return m_bounds.Location;}
		}

		/// <summary>
		/// Control width
		/// </summary>
		public int Width
		{
			get {return m_bounds.Width;}
		}

		/// <summary>
		/// Control height
		/// </summary>
		public int Height
		{
			get {return m_bounds.Height;}
		}

		/// <summary>
		/// Control boundary
		/// </summary>
		public Rectangle Bounds
		{
			get {return m_bounds;}
		}

		/// <summary>
		/// Specify the image display
		/// </summary>
		public void SetStateImage(ControlButtonState state, Image image)
		{
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            if (!GeneralUtilities.IsEnumValid(state, ControlButtonState.Up, ControlButtonState.Hover, 1))
            {
                throw new InvalidEnumArgumentException("state", (int)state, typeof(ControlButtonState));
            }

			if (m_images[(int)state] != null)
			{
				m_images[(int)state].Dispose();
			}

			m_images[(int)state] = image;
			m_bounds.Size = image.Size;
		}

		/// <summary>
		/// Mouse press event handler
		/// </summary>
		private EventHandler clickHandler = null;

		/// <summary>
		/// When the control is clicked
		/// </summary>
		public event EventHandler OnClick
		{
		    add { lock(this) { clickHandler += value; } }
		    remove { lock(this) { clickHandler -= value; } }
		}
		
		/// <summary>
		/// Drawing control
		/// </summary>
		public void Invalidate(Graphics graphics)
		{
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

			if (m_images[(int)m_state] == null)
            {
				return;
			}

			if (!m_visible)
            {
				return;
            }

			Image image = m_images[(int)m_state];
			graphics.DrawImage(image, m_bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Mouse press status
		/// </summary>
		public bool MouseDown(System.Drawing.Point point)
		{
			if (m_bounds.Contains(point))
			{
				m_state = ControlButtonState.Down;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Sets the state of button
		/// </summary>
		public void MouseUp(System.Drawing.Point point)
		{
			if (m_state != ControlButtonState.Down)
            {
				throw new TaldarenException();
			}
		
			if (m_bounds.Contains(point))
            {
				if ( clickHandler != null )
                {
					clickHandler(this,EventArgs.Empty);
                }
			}

			m_state = ControlButtonState.Up;
		}

	}
}
