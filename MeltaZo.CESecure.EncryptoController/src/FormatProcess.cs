/*
 * Formats a device or a vault file as background work. FormatProcess<T> holds two callbacks. The
 * progress callback is passed straight into the Processor format call, and the stage callback is
 * raised once, on completion. FormatDeviceProcess and FormatVaultProcess differ only in the target
 * they hand over (an AvailableDrive or a Vault) and in which Processor method they call. The
 * format, crypto and credential options are passed through unchanged.
 */
using System;
using System.ComponentModel;

using MeltaZo.CESecure.EncryptoData;
using MeltaZo.GarteTra;
using MeltaZo.EncryptoApi;
using System.Windows.Forms;
using System.Diagnostics;

namespace MeltaZo.CESecure.EncryptoController
{
    internal abstract class FormatProcess<T>: ProcessWorker<T>
    {
        /// <summary>
        /// This class does not invoke the progress callback; each subclass hands it to the
        /// Processor inside Process.
        /// </summary>
        protected EncryptoStatusCallback _progressCB;
        /// <summary>
        /// Raised only from the completion handler, with the final stage and the result.
        /// </summary>
        protected EventHandler<FormatDeviceStageChangeEventArgs> _formatCB;

        /// <summary>
        /// Either callback may be null. The stage callback is checked before use, while the
        /// progress callback is passed on exactly as given.
        /// </summary>
        public FormatProcess(EncryptoStatusCallback progressCB, EventHandler<FormatDeviceStageChangeEventArgs> formatCB)
        {
            _progressCB = progressCB;
            _formatCB = formatCB;
        }

        #region Implementation of ProcessWorker

        public override void processWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The cast requires T to be FormatResult, which holds for both subclasses here. If
            // Process threw, reading e.Result rethrows the exception wrapped.
            FormatResult result = (FormatResult)e.Result;
            if (_formatCB != null)
            {
                // Only Error maps to the Error stage; every other result, including any non-error
                // warning code, is reported as Completed with the result attached.
                _formatCB.InvokeEvent(this, new FormatDeviceStageChangeEventArgs(result == FormatResult.Error ? FormatStage.Error : FormatStage.Completed, result));
            }
        }

        #endregion
    }

    internal class FormatDeviceProcess : FormatProcess<FormatResult>
    {
        /// <summary>
        /// These are public fields that can be read or replaced from outside, whereas the vault
        /// variant keeps its fields private.
        /// </summary>
        public AvailableDrive _drive;
        public FormatOptions _formatOptions;
        public CryptoOptions _cryptoOptions;
        public CredentialFormatOptions _credentialOptions;

        public FormatDeviceProcess(EncryptoStatusCallback progressCB, EventHandler<FormatDeviceStageChangeEventArgs> formatCB, AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions, CredentialFormatOptions credentialOptions):
            base(progressCB, formatCB)
        {
            _drive = drive;
            _formatOptions = formatOptions;
            _cryptoOptions = cryptoOptions;
            _credentialOptions = credentialOptions;
        }

        #region Implementation of ProcessWorker

        protected override FormatResult Process()
        {
            // Nothing is null-checked in this class; whatever the constructor received goes
            // straight to the Processor along with the progress callback.
            FormatResult result = Processor.FormatDeviceManaged(_drive, _formatOptions, _cryptoOptions, _credentialOptions, _progressCB);

            return result;
        }

        #endregion
    }

    internal class FormatVaultProcess : FormatProcess<FormatResult>
    {
        Vault _vault;
        FormatOptions _formatOptions;
        CryptoOptions _cryptoOptions;
        CredentialFormatOptions _credentialOptions;

        public FormatVaultProcess(EncryptoStatusCallback progressCB, EventHandler<FormatDeviceStageChangeEventArgs> formatCB, Vault vaultInfo,
                                  FormatOptions formatOptions, CryptoOptions cryptoOptions, CredentialFormatOptions credentialOptions):
            base(progressCB, formatCB)
        {
            _vault = vaultInfo;
            _formatOptions = formatOptions;
            _cryptoOptions = cryptoOptions;
            _credentialOptions = credentialOptions;
        }

        #region Implementation of ProcessWorker

        protected override FormatResult Process()
        {
            // Takes the vault and options as given, plus the progress callback stored by the base
            // class.
            FormatResult result = Processor.FormatVaultManaged(_vault, _formatOptions, _cryptoOptions, _credentialOptions, _progressCB);

            return result;
        }

        #endregion
    }
}
