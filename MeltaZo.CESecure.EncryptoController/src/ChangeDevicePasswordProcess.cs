/*
 * Runs a password change for an encrypted device as background work and reports the outcome
 * through an optional callback. Process passes the device's drive name and the final password
 * values of both credentials to Processor.ChangeUserPassword and keeps the Boolean it returns. The
 * completion handler then wraps that Boolean in ChangePasswordCompleteEventArgs for the callback.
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
    internal class ChangeDevicePasswordProcess : ProcessWorker<Boolean>
    {
        private Boolean _result;
        private AvailableDrive _device;
        private Credential _originalPassword;
        private Credential _newPassword;
        private EventHandler<ChangePasswordCompleteEventArgs> _callback;

        public ChangeDevicePasswordProcess(AvailableDrive device, Credential originalPassword, Credential newPassword, EventHandler<ChangePasswordCompleteEventArgs> callback)
        {
            // Only the device is checked here. A null credential shows up later, when Process
            // reads its FinalPassword.
            if(device == null)
            {
                throw new ArgumentNullException("device");
            }
            _device = device;
            _originalPassword = originalPassword;
            _newPassword = newPassword;
            _callback = callback;
        }
        
        #region ProcessWorker<Boolean> Members

        protected override Boolean Process()
        {
          
            // The outcome is stored on the instance as well as returned.
            _result = Processor.ChangeUserPassword(_device.DriveName, _originalPassword.FinalPassword.Value, _newPassword.FinalPassword.Value);

            return _result;
        }

        public override void processWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If Process raised an exception, reading e.Result rethrows it wrapped, and the
            // callback is never reached.
            Boolean result = (Boolean)e.Result;
            if (_callback != null)
            {
                _callback.InvokeEvent(this, new ChangePasswordCompleteEventArgs(result));
            }
        }

        #endregion
    }
}
