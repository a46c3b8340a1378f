/*
 * Event data that carries the MountResult of a finished mount. The result is set once in the
 * constructor and exposed read-only through Result, so handlers cannot change it.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    using System;

    using MeltaZo.CESecure.EncryptoData;

    /// <summary>
    /// Mount data mount complete event arguments
    /// </summary>
    public class MountProgressCompleteEventArgs : EventArgs
    {
        private MountResult _mountResult;

        public MountResult Result
        {
            get { return _mountResult; }
        }

        public MountProgressCompleteEventArgs(MountResult mountResult)
        {
            _mountResult = mountResult;
        }
    }
}
