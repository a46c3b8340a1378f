/*
 * Event data carrying the true or false outcome of a password change, set once in the constructor
 * and read through Result.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    using System;

    public class ChangePasswordCompleteEventArgs : EventArgs
    {
        private bool _changePWResult;

        public bool Result { get { return _changePWResult; } }

        public ChangePasswordCompleteEventArgs(bool changePWResult)
        {
            _changePWResult = changePWResult;
        }
    }
}
