/*
 * A Label that behaves as an image button by tracking three flags: hover (m_entered), left-button
 * press (m_pressed) and selection (m_selected). After every change to these flags, or to Enabled
 * or ButtonStyle, it calls the virtual RefreshLayout so that a derived class can update its look;
 * the base RefreshLayout does nothing. Left-button release toggles selection according to
 * ButtonStyle, then raises CheckedChanged and Click itself. The Selected setter also raises
 * CheckedChanged, but only when the value actually changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MeltaZo.GarteTra.Controls
{
    public class ImageButtonBase : Label
    {
        private bool m_autoSize;
        private bool m_selected;
        private bool m_pressed;
        private bool m_entered;
        private ImageButtonStyle m_buttonStyle;

        [System.ComponentModel.DefaultValue(false)]
        public bool AutoSizeToImage
        {
            get { return m_autoSize; }
            set
            {
                if (m_autoSize == value)
                    return;

                m_autoSize = value;

                // The size follows the image only when the inherited AutoSize is also true and an
                // image is set; otherwise the new flag is stored and the size stays as it is.
                if (AutoSize && Image != null)
                    Size = Image.Size;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public ImageButtonStyle ButtonStyle
        {
            get { return m_buttonStyle; }
            set
            {
                if (m_buttonStyle == value)
                    return;

                m_buttonStyle = value;
                RefreshLayout();
            }
        }

        public bool Selected
        {
            get { return m_selected; }
            set
            {
                // The early return stops a repeated value from raising CheckedChanged; this
                // applies to every ButtonStyle.
                if (m_selected == value) return;
                m_selected = value;
                // RefreshLayout runs before Refresh, so the derived state is updated before the
                // synchronous repaint.
                RefreshLayout();
                Refresh();
                EventHandler handler = CheckedChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        protected bool Entered { get { return m_entered; } }
        protected bool Pressed { get { return m_pressed; } }

        public event EventHandler CheckedChanged;

        public ImageButtonBase()
        {
            // StandardClick is turned off so the base Label does not raise Click on its own;
            // OnMouseUp calls OnClick only when the release happens inside the control.
            SetStyle(ControlStyles.StandardClick, false);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Name = "ImageButtonBase";
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (e==null)
                throw new ArgumentNullException("e");

            m_entered = true;
            RefreshLayout();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e==null)
                throw new ArgumentNullException("e");

            if (e.Button == MouseButtons.Left)
            {
                m_pressed = true;
                RefreshLayout();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e==null)
                throw new ArgumentNullException("e");

            // Moves can arrive while the pointer is outside the bounds, for example while the
            // button is held, so hover is recomputed from the client rectangle and RefreshLayout
            // runs only when it changes.
            bool entered = ClientRectangle.Contains(new Point(e.X, e.Y));
            if (entered != m_entered)
            {
                m_entered = entered;
                RefreshLayout();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (e==null)
                throw new ArgumentNullException("e");

            m_entered = false;
            RefreshLayout();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e==null)
                throw new ArgumentNullException("e");

            // Right and middle releases are passed on without touching the press or selection
            // state.
            if (e.Button != MouseButtons.Left)
            {
                base.OnMouseUp(e);
                return;
            }

            m_pressed = false;
            m_entered = ClientRectangle.Contains(new Point(e.X, e.Y));

            bool prevState = m_selected;

            // Only a release inside changes the state, so dragging off cancels the press.
            // Non-radio styles toggle. A radio button only turns on, so a selected radio stays
            // selected: unselected and released inside gives true, and a second release leaves it
            // true.
            if (m_entered && (m_buttonStyle != ImageButtonStyle.RadioButton || !m_selected))
                m_selected = !m_selected;

            RefreshLayout();
            base.OnMouseUp(e);

            // CheckBox raises CheckedChanged on any release inside the control, which is when it
            // toggles. RadioButton raises it only if the state flipped. Other styles toggle
            // m_selected here without raising the event.
            EventHandler handler = CheckedChanged;
            if (m_buttonStyle == ImageButtonStyle.CheckBox)
            {
                if (m_entered && handler != null)
                    handler(this, EventArgs.Empty);
            }
            else if (m_buttonStyle == ImageButtonStyle.RadioButton)
            {
                if (prevState != m_selected && handler != null)
                    handler(this, EventArgs.Empty);
            }

            // e.Button is always Left at this point because of the early return, so this rests on
            // the release being inside the control.
            if (m_entered && e.Button==MouseButtons.Left)
                OnClick(e);
        }

        /// <summary>
        /// Called after each state change; derived classes override it to reflect Entered, Pressed,
        /// Selected and Enabled.
        /// </summary>
        public virtual void RefreshLayout()
        {
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            RefreshLayout();
            base.OnEnabledChanged (e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated (e);
            // Clears hover on handle creation so a stale hover state is not shown.
            m_entered = false;
            RefreshLayout();
        }
    }
}
