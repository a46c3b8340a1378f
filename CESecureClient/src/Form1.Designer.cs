/*
 * The designer part of the main window: its controls and their layout.
 */
namespace CESecureClient
{
    internal partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblPath = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.lblPassPhrase = new System.Windows.Forms.Label();
            this.txtPassPhrase = new System.Windows.Forms.TextBox();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.txtConfirm = new System.Windows.Forms.TextBox();
            this.lblVolumeName = new System.Windows.Forms.Label();
            this.txtVolumeName = new System.Windows.Forms.TextBox();
            this.chkSixMinimum = new System.Windows.Forms.CheckBox();
            this.chkExplorer = new System.Windows.Forms.CheckBox();
            this.chkReadOnly = new System.Windows.Forms.CheckBox();
            this.chkRemovable = new System.Windows.Forms.CheckBox();
            this.chkLockOnExit = new System.Windows.Forms.CheckBox();
            this.chkLockOnIdle = new System.Windows.Forms.CheckBox();
            this.components = new System.ComponentModel.Container();
            this.lblIdleTimeOut = new System.Windows.Forms.Label();
            this.numIdleTimeOut = new System.Windows.Forms.NumericUpDown();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnUnlock = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.idleTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numIdleTimeOut)).BeginInit();
            this.SuspendLayout();
            this.lblPath.Location = new System.Drawing.Point(12, 15);
            this.lblPath.Size = new System.Drawing.Size(90, 20);
            this.lblPath.Name = "lblPath";
            this.lblPath.Text = "Vault file";
            this.txtPath.Location = new System.Drawing.Point(110, 12);
            this.txtPath.Size = new System.Drawing.Size(300, 20);
            this.txtPath.Name = "txtPath";
            this.lblPassPhrase.Location = new System.Drawing.Point(12, 43);
            this.lblPassPhrase.Size = new System.Drawing.Size(90, 20);
            this.lblPassPhrase.Name = "lblPassPhrase";
            this.lblPassPhrase.Text = "Pass phrase";
            this.txtPassPhrase.Location = new System.Drawing.Point(110, 40);
            this.txtPassPhrase.Size = new System.Drawing.Size(300, 20);
            this.txtPassPhrase.Name = "txtPassPhrase";
            this.txtPassPhrase.PasswordChar = '*';
            this.lblConfirm.Location = new System.Drawing.Point(12, 71);
            this.lblConfirm.Size = new System.Drawing.Size(90, 20);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Text = "Confirm";
            this.txtConfirm.Location = new System.Drawing.Point(110, 68);
            this.txtConfirm.Size = new System.Drawing.Size(300, 20);
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.PasswordChar = '*';
            this.lblVolumeName.Location = new System.Drawing.Point(12, 99);
            this.lblVolumeName.Size = new System.Drawing.Size(90, 20);
            this.lblVolumeName.Name = "lblVolumeName";
            this.lblVolumeName.Text = "Volume name";
            this.txtVolumeName.Location = new System.Drawing.Point(110, 96);
            this.txtVolumeName.Size = new System.Drawing.Size(300, 20);
            this.txtVolumeName.Name = "txtVolumeName";
            this.chkSixMinimum.Location = new System.Drawing.Point(12, 124);
            this.chkSixMinimum.Size = new System.Drawing.Size(190, 22);
            this.chkSixMinimum.Name = "chkSixMinimum";
            this.chkSixMinimum.Text = "6 character minimum";
            this.chkExplorer.Location = new System.Drawing.Point(212, 124);
            this.chkExplorer.Size = new System.Drawing.Size(190, 22);
            this.chkExplorer.Name = "chkExplorer";
            this.chkExplorer.Text = "Launch file explorer";
            this.chkExplorer.CheckedChanged += new System.EventHandler(this.Options_Changed);
            this.chkReadOnly.Location = new System.Drawing.Point(12, 150);
            this.chkReadOnly.Size = new System.Drawing.Size(190, 22);
            this.chkReadOnly.Name = "chkReadOnly";
            this.chkReadOnly.Text = "Open read-only";
            this.chkReadOnly.CheckedChanged += new System.EventHandler(this.Options_Changed);
            this.chkRemovable.Location = new System.Drawing.Point(212, 150);
            this.chkRemovable.Size = new System.Drawing.Size(190, 22);
            this.chkRemovable.Name = "chkRemovable";
            this.chkRemovable.Text = "Open removable";
            this.chkRemovable.CheckedChanged += new System.EventHandler(this.Options_Changed);
            this.chkLockOnExit.Location = new System.Drawing.Point(12, 176);
            this.chkLockOnExit.Size = new System.Drawing.Size(190, 22);
            this.chkLockOnExit.Name = "chkLockOnExit";
            this.chkLockOnExit.Text = "Lock on exit";
            this.chkLockOnExit.CheckedChanged += new System.EventHandler(this.Options_Changed);
            this.chkLockOnIdle.Location = new System.Drawing.Point(212, 176);
            this.chkLockOnIdle.Size = new System.Drawing.Size(190, 22);
            this.chkLockOnIdle.Name = "chkLockOnIdle";
            this.chkLockOnIdle.Text = "Lock on idle";
            this.chkLockOnIdle.CheckedChanged += new System.EventHandler(this.Options_Changed);
            this.lblIdleTimeOut.Location = new System.Drawing.Point(12, 205);
            this.lblIdleTimeOut.Size = new System.Drawing.Size(190, 20);
            this.lblIdleTimeOut.Name = "lblIdleTimeOut";
            this.lblIdleTimeOut.Text = "Idle time-out (seconds)";
            this.numIdleTimeOut.Location = new System.Drawing.Point(212, 202);
            this.numIdleTimeOut.Size = new System.Drawing.Size(80, 20);
            this.numIdleTimeOut.Name = "numIdleTimeOut";
            this.numIdleTimeOut.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.numIdleTimeOut.ValueChanged += new System.EventHandler(this.Options_Changed);
            this.btnCreate.Location = new System.Drawing.Point(12, 236);
            this.btnCreate.Size = new System.Drawing.Size(120, 26);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Text = "Create";
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            this.btnUnlock.Location = new System.Drawing.Point(142, 236);
            this.btnUnlock.Size = new System.Drawing.Size(120, 26);
            this.btnUnlock.Name = "btnUnlock";
            this.btnUnlock.Text = "Unlock";
            this.btnUnlock.Click += new System.EventHandler(this.btnUnlock_Click);
            this.lblStatus.Location = new System.Drawing.Point(12, 272);
            this.lblStatus.Size = new System.Drawing.Size(400, 40);
            this.lblStatus.Name = "lblStatus";
            this.idleTimer.Interval = 5000;
            this.idleTimer.Tick += new System.EventHandler(this.idleTimer_Tick);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblPassPhrase);
            this.Controls.Add(this.txtPassPhrase);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.txtConfirm);
            this.Controls.Add(this.lblVolumeName);
            this.Controls.Add(this.txtVolumeName);
            this.Controls.Add(this.chkSixMinimum);
            this.Controls.Add(this.chkExplorer);
            this.Controls.Add(this.chkReadOnly);
            this.Controls.Add(this.chkRemovable);
            this.Controls.Add(this.chkLockOnExit);
            this.Controls.Add(this.chkLockOnIdle);
            this.Controls.Add(this.lblIdleTimeOut);
            this.Controls.Add(this.numIdleTimeOut);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnUnlock);
            this.Controls.Add(this.lblStatus);
            this.ClientSize = new System.Drawing.Size(424, 322);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "CESecure";
            ((System.ComponentModel.ISupportInitialize)(this.numIdleTimeOut)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Label lblPassPhrase;
        private System.Windows.Forms.TextBox txtPassPhrase;
        private System.Windows.Forms.Label lblConfirm;
        private System.Windows.Forms.TextBox txtConfirm;
        private System.Windows.Forms.Label lblVolumeName;
        private System.Windows.Forms.TextBox txtVolumeName;
        private System.Windows.Forms.CheckBox chkSixMinimum;
        private System.Windows.Forms.CheckBox chkExplorer;
        private System.Windows.Forms.CheckBox chkReadOnly;
        private System.Windows.Forms.CheckBox chkRemovable;
        private System.Windows.Forms.CheckBox chkLockOnExit;
        private System.Windows.Forms.CheckBox chkLockOnIdle;
        private System.Windows.Forms.Label lblIdleTimeOut;
        private System.Windows.Forms.NumericUpDown numIdleTimeOut;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnUnlock;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Timer idleTimer;
    }
}
