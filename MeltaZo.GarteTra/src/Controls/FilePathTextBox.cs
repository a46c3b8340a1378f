/*
 * A TextBox that, when it does not have focus, paints its own text with ellipsis trimming, either
 * at the end or inside a path. When it has focus it returns to the native editing display.
 * UserPaint is switched off when focus arrives and back on when it leaves. _trimFormat is rebuilt
 * whenever the mode changes, and the current Font is cached in _font.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace MeltaZo.GarteTra.Controls
{
    public class FilePathTextBox : TextBox
    {
        /// <summary>
        /// A single StringFormat reused for every paint; UpdateTrimFormat sets it in place.
        /// </summary>
        private StringFormat _trimFormat=new StringFormat();
		private Font _font;
        private IContainer components;

		public FilePathTextBoxAbbreviationMode AbbreviationMode
		{
			get { return _modeType; }
			set
			{
				if (!IsValidFilePathTextBoxAbbreviationMode(value))
					throw new InvalidEnumArgumentException("value", (int) value,
						typeof (FilePathTextBoxAbbreviationMode));
				_modeType = value;
				// The format must be updated before Invalidate so that the next paint uses the new
				// trimming.
				UpdateTrimFormat();
				Invalidate();
			}
		}

        private FilePathTextBoxAbbreviationMode _modeType = FilePathTextBoxAbbreviationMode.End;

        public FilePathTextBox()
        {
            InitializeComponent();
			// _font is kept current by OnFontChanged and is assigned back to Font when focus
			// arrives.
			_font = Font;
			DoubleBuffered = true;
			SetStyle(ControlStyles.UserPaint,true);
			UpdateTrimFormat();
        }

		protected override void OnGotFocus(EventArgs e)
		{
			SetStyle(ControlStyles.UserPaint,false);
			Font=_font;
			base.OnGotFocus(e);
		}
		protected override void OnLostFocus(EventArgs e)
		{
			SetStyle(ControlStyles.UserPaint,true);
			base.OnLostFocus(e);
		}
		protected override void OnFontChanged(EventArgs e)
		{
			_font = Font;
			base.OnFontChanged(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Mode None falls through to base painting even when the control is unfocused.
			if (!Focused && (_modeType==FilePathTextBoxAbbreviationMode.End || _modeType==FilePathTextBoxAbbreviationMode.Path))
			{
				using (Brush b = new SolidBrush(ForeColor))
				{
					Rectangle r=ClientRectangle;
					// Shifts the layout rectangle by border style: None moves it 2 px left,
					// FixedSingle 2 px down, and Fixed3D 1 px left and 1 px down.
					if (BorderStyle==BorderStyle.None)
						r.Offset(-2,0);
					else if (BorderStyle==BorderStyle.FixedSingle)
						r.Offset(0,2);
					else if (BorderStyle==BorderStyle.Fixed3D)
						r.Offset(-1,1);
					e.Graphics.DrawString(Text, Font,b, r, _trimFormat);
				}
			}
			else
				base.OnPaint(e);
		}

		/// <summary>
		/// Rejects any value other than the three named ones, such as an integer cast to the enum.
		/// </summary>
		private static bool IsValidFilePathTextBoxAbbreviationMode(FilePathTextBoxAbbreviationMode mode)
		{
			switch (mode)
			{
				case FilePathTextBoxAbbreviationMode.None:
				case FilePathTextBoxAbbreviationMode.End:
				case FilePathTextBoxAbbreviationMode.Path:
					return true;
				default:
					return false;
			}
		}

        private void UpdateTrimFormat()
        {
            _trimFormat.FormatFlags = StringFormatFlags.NoWrap;
            // None leaves Trimming unchanged, which has no effect because OnPaint uses this format
            // only for End and Path.
            switch (_modeType)
            {
                case FilePathTextBoxAbbreviationMode.End:
                    _trimFormat.Trimming = StringTrimming.EllipsisCharacter;
                    break;
                case FilePathTextBoxAbbreviationMode.Path:
                    // EllipsisPath removes text from the middle and keeps the last path segment,
                    // for example "C:\...\file.txt".
                    _trimFormat.Trimming = StringTrimming.EllipsisPath;
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            if (disposing)
                _trimFormat.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
