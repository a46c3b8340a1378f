namespace MeltaZo.CESecure.EncryptoController
{
    using System;

    using MeltaZo.CESecure.EncryptoData;

    /// <summary>
    /// Stage change event arguments, describes at what stage and result of the STAGE formatting
    /// </summary>
    public class FormatDeviceStageChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Stage we're on
        /// </summary>
        private FormatStage _stage = FormatStage.AnalyzingFileSystem;
        /// <summary>
        /// Result of the last change
        /// </summary>
        private FormatResult _result;

        /// <summary>
        /// Defaults to AnalyzingFileSystem, but the constructor always replaces it.
        /// </summary>
        public FormatStage Stage
        {
            get { return _stage; }
        }

        public FormatResult Result
        {
            get { return _result; }
        }

        /// <summary>
        /// Immutable once created; listeners read both values.
        /// </summary>
        public FormatDeviceStageChangeEventArgs(FormatStage stage, FormatResult result)
        {
            _stage = stage;
            _result = result;
        }
    }

}
