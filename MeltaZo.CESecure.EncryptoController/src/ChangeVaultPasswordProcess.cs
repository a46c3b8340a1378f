/*
 * Runs the same password-change flow for a vault file. Process passes the vault's Path, not a
 * drive name, to the same Processor.ChangeUserPassword call. The completion handler forwards the
 * Boolean result to the optional callback as ChangePasswordCompleteEventArgs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using MeltaZo.CESecure.EncryptoData;
using MeltaZo.GarteTra;
using MeltaZo.EncryptoApi;

namespace MeltaZo.CESecure.EncryptoController
{
    internal class ChangeVaultPasswordProcess : ProcessWorker<Boolean>
    {
        private Boolean _result;
        private Vault _vault;
        private Credential _originalPassword;
        private Credential _newPassword;
        private EventHandler<ChangePasswordCompleteEventArgs> _callback;

        public ChangeVaultPasswordProcess(Vault vault, Credential originalPassword, Credential newPassword, EventHandler<ChangePasswordCompleteEventArgs> callback)
        {
            // The credentials are not checked here; they are only dereferenced when Process runs.
            if (vault == null)
            {
                throw new ArgumentNullException("vault");
            }
            _vault = vault;
            _originalPassword = originalPassword;
            _newPassword = newPassword;
            _callback = callback;
        }
        
        #region ProcessWorker<Boolean> Members

        protected override Boolean Process()
        {
          
            // The result is kept in _result as well as returned.
            _result = Processor.ChangeUserPassword(_vault.Path, _originalPassword.FinalPassword.Value, _newPassword.FinalPassword.Value);

            return _result;
        }

        public override void processWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If Process threw, reading e.Result rethrows the exception wrapped, and the callback
            // is skipped.
            Boolean result = (Boolean)e.Result;
            if (_callback != null)
            {
                _callback.InvokeEvent(this, new ChangePasswordCompleteEventArgs(result));
            }
        }

        #endregion
    }
}
