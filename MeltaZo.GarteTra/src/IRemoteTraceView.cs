using System;

namespace MeltaZo.GarteTra {
    /// <summary>IRemoteTraceView is an interface that the custom GUI applications
    /// and components in the library can use to implement several helper classes.</summary>
    public interface IRemoteTraceView {
        /// <summary>Send the status of something about an application over the
        /// port and expect the remote application to acknowledge that contact
        /// was maintained or created.</summary>
        /// <param name="message">Status string that is received and output to the view
        /// (i.e. console or GUI).</param>
        void TraceStatus(String message);
    }
}
