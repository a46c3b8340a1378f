/*
 * The main window. It runs the command line first and closes at once when that asks for a quiet
 * run. Otherwise it creates a vault file from a pass phrase, unlocks one, and keeps the
 * VaultOptions settings in step with its check boxes.
 */
using System;
using System.Windows.Forms;
using MeltaZo.CESecure.EncryptoController;
using MeltaZo.EncryptoApi;

namespace CESecureClient
{
    internal partial class Form1 : Form
    {
        /// <summary>
        /// The close is hooked to Shown, so when ProcessCommandLine returns true the window appears
        /// once and closes at once, letting Application.Run return so Program can apply LockOnExit.
        /// </summary>
        public Form1(string[] args)
        {
            InitializeComponent();
            ProgramArguments.Parse(args);
            if (EncryptionProcesses.ProcessCommandLine())
            {
                Shown += (sender, e) => Close();
            }
            // These run after InitializeComponent has attached Options_Changed, so a box that
            // changes state raises it and writes the same value back. LockOnIdle true is also the
            // only path that starts idleTimer here. An IdleTimeOut outside 0 to 86400 makes the
            // Value assignment throw.
            chkExplorer.Checked = VaultOptions.LaunchFileExplorer;
            chkReadOnly.Checked = VaultOptions.OpenAsReadOnly;
            chkRemovable.Checked = VaultOptions.OpenAsRemovable;
            chkLockOnExit.Checked = VaultOptions.LockOnExit;
            chkLockOnIdle.Checked = VaultOptions.LockOnIdle;
            numIdleTimeOut.Value = VaultOptions.IdleTimeOut;
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // Creation goes ahead only when Check returns exactly "pass"; any other text is shown
            // as the status. The six-character box is read here, not kept in VaultOptions.
            string answer = new CheckPasswords().Check(txtPassPhrase.Text, txtConfirm.Text, chkSixMinimum.Checked);
            if (answer == "pass")
            {
                answer = new CreateVaultFile().FormatCE(txtPath.Text, txtPassPhrase.Text, txtVolumeName.Text);
            }
            lblStatus.Text = answer;
        }

        private void btnUnlock_Click(object sender, EventArgs e)
        {
            lblStatus.Text = new MountFileVaults().FileMount(txtPath.Text, txtPassPhrase.Text);
        }

        /// <summary>
        /// idleTimer.Enabled is recomputed on every change, so editing the timeout leaves the timer
        /// running while LockOnIdle stays on.
        /// </summary>
        private void Options_Changed(object sender, EventArgs e)
        {
            if (sender == chkExplorer) VaultOptions.LaunchFileExplorer = chkExplorer.Checked;
            if (sender == chkReadOnly) VaultOptions.OpenAsReadOnly = chkReadOnly.Checked;
            if (sender == chkRemovable) VaultOptions.OpenAsRemovable = chkRemovable.Checked;
            if (sender == chkLockOnExit) VaultOptions.LockOnExit = chkLockOnExit.Checked;
            if (sender == chkLockOnIdle) VaultOptions.LockOnIdle = chkLockOnIdle.Checked;
            if (sender == numIdleTimeOut) VaultOptions.IdleTimeOut = (int)numIdleTimeOut.Value;
            idleTimer.Enabled = VaultOptions.LockOnIdle;
        }

        /// <summary>
        /// This fires every 5 seconds and passes the timeout in seconds, as set in numIdleTimeOut.
        /// </summary>
        private void idleTimer_Tick(object sender, EventArgs e)
        {
            Processor.DismountIdleVolumes(VaultOptions.IdleTimeOut);
        }
    }
}
