using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MeltaZo.GarteTra.Controls
{
	/// <summary>
	/// This class implements a wizard page that is intended for use in the standard 32-bit Windows look
	/// and feel - otherwise known as the Aero style.
	/// </summary>
	public class WizardPageBase : UserControl
	{
		// the index of this wizard page in its containing wizard host
		// the index property returns this value
		private int _index = -1;

		// a reference to the containing wizard host
		// the ParentHost property returns this value
		private WizardHostBase _parentHost = null;

		// the title of this wizard page
		// the Title property returns this value
		private string _title = string.Empty;
		
		// a convenient reference to the wizard property dictionary
		// the Properties property returns this value
		private WizardPropertiesDictionary _properties = null;

		// this flag determines whether the page description should be displayed
		// the DisplayDescription property sets/gets this value
		private bool _displayPageDescription = true;

		// the description of this wizard page
		// the Description property sets/gets this value
		private string _description = string.Empty;

		// the label that displays the page description
		private Label lblPageDescription = null;

		// the 3D group box that is positioned underneath the page description
		// labels, and placed above the bottom area of the parent wizard
		private GroupBox grpLabelUnderline = null;

		// Required designer variable.
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Gets the host wizard that contains this page
		/// </summary>
		[Browsable(false)]
		public WizardHostBase ParentHost
		{
			get
			{
				return _parentHost;
			}
		}

		/// <summary>
		/// Sets/gets the title of this wizard page
		/// </summary>
		[DefaultValue("")]
		[Browsable(true)]
		public string Title
		{
			get
			{
				return _title;
			}

			set
			{
				_title = value;
			}
		}

		/// <summary>
		/// A convenient reference to the wizard property dictionary, where all custom
		/// wizard options are stored
		/// </summary>
		protected WizardPropertiesDictionary Properties
		{
			get
			{
				return _properties;
			}
		}

		/// <summary>
		/// Sets/gets whether the page description should be displayed in the wizard
		/// host. If this is false, the description will be hidden.
		/// </summary>
		[DefaultValue(true)]
		[Category("Misc")]
		[Description("Sets whether the page description should be displayed in the wizard host. If this is false, the description will be hidden")]
		public bool DisplayDescription
		{
			get
			{
				return _displayPageDescription;
			}

			set
			{
				// same value, no need to do anything
				if (_displayPageDescription == value)
					return;

				_displayPageDescription = value;

				UpdateControlSettings();
			}
		}

		/// <summary>
		/// Gets the index of this page within its parent host <seealso cref="WizardHostBase"/>
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			get
			{
				return _index;
			}
		}

		/// <summary>
		/// The description of this wizard page
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Localizable(true)]
		public string Description
		{
			get
			{
				return _description;
			}

			set
			{
				_description = value;
                lblPageDescription.Text = _description;
			}
		}

		/// <summary>
		/// Creates a new instance of the standard Aero wizard page
		/// </summary>
		public WizardPageBase()
		{
			// required to initialize pagemanager, etc.
			InitializeComponent();
		}

		/// <summary>
		/// Creates a new instance of the standard Aero wizard page
		/// </summary>
		/// <param name="title">the title of this wizard page</param>
		public WizardPageBase(string title)
		{
			_title = title;
			
			// required to initialize pagemanager, etc.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer Support

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblPageDescription = new System.Windows.Forms.Label();
            this.grpLabelUnderline = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // lblPageDescription
            // 
            this.lblPageDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPageDescription.BackColor = System.Drawing.SystemColors.Control;
            this.lblPageDescription.Location = new System.Drawing.Point( 8, 8 );
            this.lblPageDescription.Name = "lblPageDescription";
            this.lblPageDescription.Size = new System.Drawing.Size(480, 32);
            this.lblPageDescription.TabIndex = 0;
            // 
            // grpLabelUnderline
            // 
            this.grpLabelUnderline.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLabelUnderline.Location = new System.Drawing.Point( 8, 40 );
            this.grpLabelUnderline.Name = "grpLabelUnderline";
            this.grpLabelUnderline.Size = new System.Drawing.Size(480, 8);
            this.grpLabelUnderline.TabIndex = 1;
            this.grpLabelUnderline.TabStop = false;
            // 
            // WizardPageBase
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpLabelUnderline);
            this.Controls.Add(this.lblPageDescription);
            this.Name = "WizardPageBase";
            this.Size = new System.Drawing.Size( 496, 296 );
            this.ResumeLayout(false);
		}

		#endregion

        protected override void OnLoad(EventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            this.lblPageDescription.Text = this._description;

            base.OnLoad(e);
        }

        private void UpdateControlSettings()
		{
			lblPageDescription.Visible = _displayPageDescription;
			grpLabelUnderline.Visible = _displayPageDescription;
		}

		/// <summary>
		/// This method is used internally to set (and possibly override) the parent host for this page
		/// </summary>
		/// <param name="parentHost">the parent host</param>
		/// <param name="index">the place of this wizard within its parent collection</param>
		internal void SetParentInternal( WizardHostBase parentHost, int index )
		{
			_parentHost = parentHost;
			_properties = parentHost.Properties;
			_index = index;
		}

		/// <summary>
		/// This method is called when the containing wizard requests to cancel.
		/// If the return value is true, the wizard (host) window will be immediately closed, otherwise
		/// the request will be ignored
		/// </summary>
		/// <returns>true if the wizard cancel request can be fulfilled, false otherwise</returns>
		public virtual bool CanCancel()
		{
			return true;
		}

		/// <summary>
		/// This method is called when the next or finish button is pushed from a host wizard. If the
		/// return value is true, the wizard will proceed on to the next wizard page (or complete), otherwise
		/// the operation will be considered a no-op
		/// </summary>
		/// <returns>true if the wizard can continue on to the next page, false otherwise</returns>
		public virtual bool CanValidate()
		{
			return true;
		}

		/// <summary>
		/// This method is called before a wizard navigate away from a certain page
		/// </summary>
		/// <param name="navigatingForward">true if navigating forward, false otherwise</param>
		public virtual void OnNavigateAway(bool navigatingForward)
		{
		}

		/// <summary>
		/// This method is called after the wizard navigates to another page
		/// </summary>
		/// <param name="navigatedForward">true if navigating forward, false otherwise</param>
		public virtual void OnNavigatedTo(bool navigatedForward)
		{
		}
	}
}
