/*
 * Wizard host form: derived classes add pages with AddPage, and on load the host copies name/value
 * pairs from an XML settings file into the shared Properties bag, then shows page 0. Next, Back
 * and the cancel button all go through Navigate, CancelInternal and NavigateTo. These hide the old
 * page, notify it, pick the new index and then show the new page. Each forward move pushes the
 * index of the page being left onto a stack, and Back pops that stack, so Back returns along the
 * path actually taken. The cancel button changes role through CloseButtonType and becomes Finish
 * on the last page.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml;

namespace MeltaZo.GarteTra.Controls
{
	/// <summary>
	/// Provides an extensible wizard host class that developers use to define the contents of
	/// wizards as well as their logic.
	/// </summary>
	public class WizardHostBase
		: Form
	{

		#region Constructors

		public WizardHostBase()
		{
			// The controls must exist before ConfigureHostButtons stores them in the button array.
			InitializeComponent();
			ConfigureHostButtons();
		}

		#endregion

		#region Overrides

		protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region InitializeComponent Method

		private void InitializeComponent()
		{
            this.panelPageHost = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // panelPageHost
            // 
            this.panelPageHost.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPageHost.BackColor = System.Drawing.SystemColors.Control;
            this.panelPageHost.Location = new System.Drawing.Point(0, 0);
            this.panelPageHost.Name = "panelPageHost";
            this.panelPageHost.Size = new System.Drawing.Size(520, 208);
            this.panelPageHost.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(432, 224);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(344, 224);
            this.btnNext.Name = "btnNext";
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrevious.Location = new System.Drawing.Point(264, 224);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.TabIndex = 1;
            this.btnPrevious.Text = "";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            this.btnPrevious.FlatStyle = System.Windows.Forms.FlatStyle.System;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(8, 208);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(504, 8);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // WizardHostBase
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(520, 251);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panelPageHost);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrevious);
            this.Name = "WizardHostBase";
            this.Text = "";
            this.ResumeLayout(false);

		}

		#endregion

		#region OnLoad Method

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad(e);

			// The text is set directly because the CloseButtonType setter only touches the button
			// when the type changes.
			btnCancel.Text = _cancelButtonText;
			btnCancel.DialogResult = DialogResult.Cancel;

			if ( !this.DesignMode )
			{
				// Properties are loaded before the first navigation so the first page's
				// OnNavigatedTo can already read them. With no current page Navigate uses
				// NextPage, which returns 0, and a host with no pages throws
				// ArgumentOutOfRangeException here.
				LoadExternalProperties();
				
				// Navigate to the first page.

				Navigate(true);
			}
		}

		#endregion

		#region AddPage Method

		/// <summary>
		/// Adds a specified page to the host and returns the new page index.
		/// </summary>
		/// <param name="page">The reference to the page to add.</param>
		/// <returns>An integer specifying the new index of the specified page.</returns>
		/// <exception cref="ArgumentNullException">If <b>page</b> is a <u>null</u> reference.</exception>
		public int AddPage( WizardPageBase page )
		{
			if ( page == null )
			{
				throw new ArgumentNullException("page");
			}

			// A page can belong to only one host; one that already has a ParentHost is rejected
			// with TaldarenException.
			if ( page.ParentHost != null )
			{
				throw new TaldarenException();
			}

			// Pages stay hidden until NavigateTo shows them, and they fill the panel so only one
			// is seen at a time.
			page.Visible = false;
			page.Dock = DockStyle.Fill;

			panelPageHost.Controls.Add(page);

			_pages.Add(page);

			// Indexes follow insertion order, so the third page added gets index 2.
			int pageIndex = _pages.Count - 1;

			page.SetParentInternal( this, pageIndex );

			return pageIndex;
		}

		#endregion

		#region Pages Property

		/// <summary>
		/// Returns the collection which stores all of the page objects which
		/// comprise the current wizard.
		/// </summary>
		public Collection<WizardPageBase> Pages
		{
			get { return _pages; }
		}

		#endregion

		#region CurrentPage Property

		/// <summary>
		/// Returns the wizard page which is currently visible.
		/// </summary>
		public WizardPageBase CurrentPage
		{
			get { return _currentPage; }
		}

		#endregion

		#region CancelPage Property

		/// <summary>
		/// Returns the page index to navigate to when the wizard is cancelled; -1 closes the wizard.
		/// </summary>
		protected virtual int CancelPage
		{
			get { return -1; }
		}

		#endregion

		#region NextPage Property

		/// <summary>
		/// Returns the next normal page index that would be set by NavigateNext().  If there is no
		/// current page, 0 is returned.
		/// </summary>
		protected virtual int NextPage
		{
			get
			{
				if ( _currentPage == null )
				{
					return 0;
				}

				// Example: from page 1 this returns 2; a derived class can override it to skip
				// pages.
				return _currentPage.Index + 1;
			}
		}

		#endregion

		#region PreviousPage Property

		/// <summary>
		/// Returns the most recently visited page index from the history, or the index
		/// preceding the current page if the history is empty.
		/// </summary>
		protected virtual int PreviousPage
		{
			get
			{
				if ( _pageHistory.Count > 0 )
				{
					// Reading this property pops the stack, so it must be read only once per
					// backward move. Example: going 0, 1, 3 pushes 0 then 1, so Back from page 3
					// pops 1.
					return _pageHistory.Pop();
				}

				// With an empty history on page 0 this yields -1, which NavigateTo rejects.
				return _currentPage.Index - 1;
			}
		}

		#endregion

		#region Properties Property

		/// <summary>
		/// Returns the WizardPropertiesDictionary that allows you to set and
		/// access properties that pass between wizard pages.
		/// </summary>
		public WizardPropertiesDictionary Properties
		{
			get { return _properties; }
		}

		#endregion

		#region SetButtonEnabled Method

		/// <summary>
		/// Allows using the values in the WizardHostButton enumeration to
		/// modify enabled state of the host's buttons.
		/// </summary>
		public void SetButtonEnabledState( WizardHostButton button, bool enabled )
		{
			// The enum value is used as the array index, so this relies on the slots filled in
			// ConfigureHostButtons.
			_buttons[(int)button].Enabled = enabled;
		}

		#endregion

		#region EnableNextButton Method

		public void EnableNextButton( bool enabled )
		{
			btnNext.Enabled = enabled;
		}

		#endregion

		#region EnableBackButton Method

		public void EnableBackButton( bool enabled )
		{
			btnPrevious.Enabled = enabled;
		}

		#endregion

		#region EnableCancelButton Method

		public void EnableCancelButton( bool enabled )
		{
			btnCancel.Enabled = enabled;
		}

		#endregion

		#region DefaultTitle Property

		public string DefaultTitle
		{
			get { return _defaultTitle; }
			set { _defaultTitle = value; }
		}

		#endregion

		#region NavigateNext Method

		public void NavigateNext()
		{
			// This mirrors the button, so code cannot move forward while a page keeps Next
			// disabled.
			if ( btnNext.Enabled == false )
			{
				// We'll just silently ignore it.

				return;
			}

			Navigate(true);
		}

		#endregion

		#region ResetDefaults Method

		public virtual void ResetDefaults()
		{
		}

		#endregion

		#region NavigateBack Method

		public void NavigateBack()
		{
			Navigate(false);
		}

		#endregion

		#region ClearHistory Method

		public void ClearHistory()
		{
			_pageHistory.Clear();
		}

		#endregion

		#region NextButtonText Property

		public string NextButtonText
		{
			set
			{
				btnNext.Text = value;
			}
			get
			{
				return btnNext.Text;
			}

		}

		#endregion

		#region PreviousButtonText Property

		public string PreviousButtonText
		{
			set
			{
				btnPrevious.Text = value;
			}
			get
			{
				return btnPrevious.Text;
			}

		}

		#endregion

		#region CancelButtonText Property

		public string CancelButtonText
		{
			set
			{
				_cancelButtonText = value;
			}
			get
			{
				return _cancelButtonText;
			}

		}

		#endregion

		#region CloseButtonText Property

		public string CloseButtonText
		{
			set
			{
				_closeButtonText = value;
			}
			get
			{
				return _closeButtonText;
			}

		}

		#endregion

		#region FinishButtonText Property

		public string FinishButtonText
		{
			set
			{
				_finishButtonText = value;
			}
			get
			{
				return _finishButtonText;
			}

		}

		#endregion

		#region CloseButtonType Property

		public CloseButtonType CloseButtonType
		{
			set
			{
				// Returning early when the value is unchanged avoids resetting the button text and
				// result on every navigation.
				if ( _closeButtonType == value )
				{
					return;
				}

				_closeButtonType = value;

				switch ( _closeButtonType )
				{
				
					case CloseButtonType.Cancel:
						btnCancel.Text = _cancelButtonText;
						btnCancel.DialogResult = DialogResult.Cancel;
						break;
					
					case CloseButtonType.Close:
						// Close and Finish both end the dialog with OK; only Cancel ends it with
						// Cancel.
						btnCancel.Text = _closeButtonText;
						btnCancel.DialogResult = DialogResult.OK;
						break;

					case CloseButtonType.Finish:
						btnCancel.Text = _finishButtonText;
						btnCancel.DialogResult = DialogResult.OK;
						break;

					default:
						throw new InvalidEnumArgumentException("value", (int)value, typeof(CloseButtonType) );

				}
			}
			get
			{
				return _closeButtonType;
			}
		}

		#endregion

		#region Button Click Event Handlers

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			Navigate(true);
		}

		private void btnPrevious_Click(object sender, System.EventArgs e)
		{
			Navigate(false);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			CancelInternal();
		}

		#endregion Button Click Event Handlers

		#region Method LoadExternalProperties

		private void LoadExternalProperties()
		{
			// The settings file is looked for beside the executable; when it is absent the
			// property bag is left as it is.
			string exeDir = Path.GetDirectoryName( Application.ExecutablePath );
			string configFile = Path.Combine( exeDir, "installdata.dat" );

			if ( File.Exists( configFile ) == false )
			{
				return;
			}

			XmlDocument doc = new XmlDocument();
			// With no resolver set, external DTDs and entities are not fetched while the file
			// loads.
			doc.XmlResolver = null;

			try
			{
				// An unreadable or malformed file is ignored rather than stopping the wizard from
				// opening.
				doc.Load( configFile );
			}
			catch ( IOException )
			{
				// If the file is accessable but otherwise corrupt we just won't load any external properties.
				return;
			}
			catch ( XmlException )
			{
				return;
			}

			XmlNodeList propertyNodes = doc.SelectNodes( "Settings/Properties/Property" );

			if ( propertyNodes != null )
			{
				foreach ( XmlElement propertyNode in propertyNodes )
				{
					// GetAttribute returns an empty string for a missing attribute, so incomplete
					// elements still pass a name and a value.
					Properties.SetValue( propertyNode.GetAttribute("name"), propertyNode.GetAttribute("value") );
				}				
			}
		}

		#endregion Method LoadExternalProperties

		#region CancelInternal Method

		private void CancelInternal()
		{
			// On the last page the button acts as Finish. The page gets OnNavigateAway(true) as if
			// moving forward, and the dialog closes with OK without consulting OnCanceling or
			// CanCancel.
			if ( _closeButtonType == CloseButtonType.Finish )
			{
				if ( _currentPage != null )
				{
					_currentPage.OnNavigateAway(true);
				}

				DialogResult = btnCancel.DialogResult;
				Close();
			
				return;
			}

			// The button has already copied its DialogResult to the form; clearing it keeps a modal
			// wizard open when the cancel is vetoed or turned into navigation.
			DialogResult = DialogResult.None;

			// Both the host and the current page can veto a cancel; if either returns false, the
			// wizard stays where it is.
			if ( OnCanceling() == false )
			{
				return;
			}

			if ( _currentPage != null )
			{
				if ( _currentPage.CanCancel() == false )
				{
					return;
				}
			}

			// The default of -1 closes the dialog. A derived class can return a page index
			// instead, and that page is then shown with next set to true.
			int pageIndex = CancelPage;

			if ( pageIndex == -1 )
			{
				DialogResult = btnCancel.DialogResult;
				Close();
			}
			else
			{
				NavigateTo(pageIndex);
			}
		}

		protected virtual bool OnCanceling()
		{
			return true;
		}
		
		#endregion CancelInternal Method

		#region Navigate Methods

		protected void Navigate(bool next)
		{
			if ( _currentPage != null )
			{
				// Only forward moves run page validation; Back always leaves the page.
				if ( next == true && _currentPage.CanValidate() == false )
				{
					return;
				}

				_currentPage.Visible = false;

				_currentPage.OnNavigateAway(next);

				if ( next == true )
				{
					// Indexes are pushed only on forward moves, so Back retraces the pages
					// actually visited even when NextPage skips some.
					_pageHistory.Push( _currentPage.Index );
				}
			}

			int pageIndex;

			if ( next == true )
			{
				pageIndex = NextPage;
			}
			else
			{
				pageIndex = PreviousPage;
			}
			
			// The index is read only after the old page has been handled, and for Back,
			// PreviousPage pops the history at this point.
			NavigateTo(pageIndex, next);
		}

		private void NavigateTo( int pageIndex )
		{
			if ( _currentPage != null )
			{
				// Unlike Navigate, the cancel path has not hidden the page yet, so it is hidden
				// here before switching.
				if ( _currentPage.Visible == true )
				{
					_currentPage.Visible = false;
				}
			}

			NavigateTo( pageIndex, true );
		}

		private void NavigateTo( int pageIndex, bool next )
		{
			// Negative or past-the-end indexes, such as -1 from Back on the first page, throw
			// before any state changes.
			if ( pageIndex < 0 || pageIndex >= _pages.Count )
			{
				throw new ArgumentOutOfRangeException("pageIndex");
			}

			_currentPage = _pages[pageIndex];
			
			// A page that has been removed from the panel is added back here.
			if ( _currentPage.Parent == null )
			{
				panelPageHost.Controls.Add(_currentPage);
			}

			// Example with 3 pages: on index 2 Back is enabled, Next is disabled and the cancel
			// button becomes Finish; on index 0 Back is disabled.
			btnPrevious.Enabled = ( pageIndex > 0 );
			btnNext.Enabled = ( pageIndex < _pages.Count - 1 );

			if ( pageIndex == _pages.Count - 1 )
			{
				CloseButtonType = CloseButtonType.Finish;
			}
			else
			{
				if ( _closeButtonType != CloseButtonType.Cancel )
				{
					CloseButtonType = CloseButtonType.Cancel;
				}
			}

			// Always ensure that the Next button has the focus

			btnNext.Focus();

			// The page is notified before it becomes visible, so it can fill its controls first.
			_currentPage.OnNavigatedTo(next);
		
			_currentPage.Visible = true;

			// A page with an empty title shows DefaultTitle in the caption instead.
			if ( _currentPage.Title.Length == 0 )
			{
				Text = _defaultTitle;
			}
			else
			{
				Text = _currentPage.Title;
			}
		}

		#endregion Navigate Methods

		#region Variables

		private Button[] _buttons;
		private Collection<WizardPageBase> _pages = new Collection<WizardPageBase>();
		/// <summary>
		/// Holds the indexes of pages left by forward moves; PreviousPage pops it and ClearHistory
		/// empties it.
		/// </summary>
		private Stack<int> _pageHistory = new Stack<int>();
		private WizardPropertiesDictionary _properties = new WizardPropertiesDictionary();
		private WizardPageBase _currentPage;
		private string _defaultTitle = String.Empty;
		/// <summary>
		/// Sets the cancel button's text and DialogResult through the CloseButtonType setter.
		/// </summary>
		private CloseButtonType _closeButtonType;
		private string _cancelButtonText;
		private string _closeButtonText;
		private string _finishButtonText;
		private System.Windows.Forms.Panel panelPageHost;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnPrevious;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.ComponentModel.Container components;

		#endregion Variables

		#region ConfigureHostButtons

		private void ConfigureHostButtons()
		{
			// The array is indexed by WizardHostButton values, so its size and slots must match
			// that enum.
			_buttons = new Button[3];
			_buttons[(int)WizardHostButton.Back] = btnPrevious;
			_buttons[(int)WizardHostButton.Next] = btnNext;
			_buttons[(int)WizardHostButton.Cancel] = btnCancel;
		}

		#endregion ConfigureHostButtons

	}
}
