/*
 * Formats a vault at a given Path and Size by handing it, together with the inherited options, to
 * FormatVaultProcess. The format runs either blocking, returning its FormatResult, or in the
 * background. For background runs the caller's handlers are kept in fields and the process gets
 * this class's wrappers, which forward progress and stage changes when handlers are present.
 * Validate checks the credentials before a format.
 */
using System;

using MeltaZo.CESecure.EncryptoData;
using System.Diagnostics;

namespace MeltaZo.CESecure.EncryptoController
{
    public class EncryptoVault : EncryptoBucket
    {
        #region Fields

        private Vault _vaultData;
        /// <summary>
        /// Set by ExecuteFormatAsync and read by the wrappers at each callback, so a second async
        /// call redirects callbacks of a run still in progress to the newer handlers.
        /// </summary>
        private EventHandler<FormatDeviceStageChangeEventArgs> _processCompleteHandler;
        private EncryptoStatusCallback _statusHandler;

        #endregion

        #region Constructor

        public EncryptoVault()
        {
            _vaultData = new Vault();
        }

        #endregion

        #region Properties

        public string Path
        {
            get { return _vaultData.Path; }
            // Null is stored as an empty string, so a path set through this property never reads
            // back as null.
            set { _vaultData.Path = value == null ? string.Empty : value; }
        }

        public long Size
        {
            get { return _vaultData.Size; }
            set { _vaultData.Size = value; }
        }

        public Vault Vault
        {
            get { return _vaultData; }
            // Replacing the Vault changes what Path, Size and the next format act on.
            set { _vaultData = value; }
        } 

        #endregion

        #region Methods

        public override FormatResult ExecuteFormat(EncryptoStatusCallback processCallback)
        {
            // No stage-change handler is passed because the blocking call returns its result
            // directly; progress goes straight to the caller's callback.
            FormatVaultProcess process = new FormatVaultProcess(
                processCallback, null, _vaultData, FormatOptions, CryptoOptions, Credentials);

            FormatResult result = process.Execute();

            return result;
        }

        public override void ExecuteFormatAsync(EventHandler<FormatDeviceStageChangeEventArgs> processCompleteEvent, EncryptoStatusCallback processCallback)
        {
            _statusHandler = processCallback;
            _processCompleteHandler = processCompleteEvent;
            
            FormatVaultProcess process = new FormatVaultProcess(
                new EncryptoStatusCallback(ProgressUpdate),
                new EventHandler<FormatDeviceStageChangeEventArgs>(FormatStatusChange), 
                _vaultData, FormatOptions, CryptoOptions, Credentials);

            process.ExecuteAsync();
        }

        private void FormatStatusChange(object sender, FormatDeviceStageChangeEventArgs e)
        {
            // With no completion handler the stage change is dropped.
            if (_processCompleteHandler == null) return;

            _processCompleteHandler(sender, e);
        }

        private EncryptoStatusResponse ProgressUpdate(long sector, long totalSectors)
        {
            // With no status handler every progress report answers Continue, e.g.
            // ProgressUpdate(10, 100) returns Continue.
            if (_statusHandler == null) return EncryptoStatusResponse.Continue;

            return _statusHandler(sector, totalSectors);
        }

        public override bool Validate()
        {
            // An empty list fails here; otherwise the loop stops at the first credential that
            // fails the password policy.
            if (Credentials.Credentials.Count == 0)
            {
                Trace.WriteLine("Primary Credential not set.");
                return false;
            }
            foreach(Credential c in Credentials.Credentials)
            {
                if (!c.IsValid(PasswordPolicy.Instance))
                {
                    Trace.WriteLine("Credential not valid.");
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
