/*
 * A TraceListener that forwards every written message to a remote IRemoteTraceView through a .NET
 * Remoting IPC proxy. The constructor stores the port name in a static field, which every instance
 * shares, and then creates the proxy. Write sends through the proxy and drops it on any failure.
 * While no proxy exists, messages are discarded and AttemptChannelRecovery tries a new connection
 * at most once a minute. Recovery relies on two instance fields: _tracer, which holds the proxy,
 * and _lastErrorTimestamp, which starts the timer.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Security.Permissions;

namespace MeltaZo.GarteTra {
    /// <summary>This class represents the capability to display the output of
    /// traced messages over a remote channel to another application or class in
    /// a separate process or domain.</summary>
    /// <remarks>
    /// <para>The client (this class) attaches to the remote channel over the
    /// port of the <see cref="PortName" /> and makes calls to display the trace
    /// output in an independent client application or Windows <see cref="Form" />.
    /// If you want to make calls in this fashion, inherit the
    /// <see cref="RemoteTraceListener" /> class and go to the client code to
    /// utilize the other calls.</para>
    /// </remarks>
    /// <example>
    /// <para>The following example demonstrates how to use this library
    /// in a work process. First create the debug listener that should
    /// be included in an application's <b>App.config</b> file, if you are using
    /// a Windows App. For example:</para>
    /// <code>
    /// <system.diagnostics>
    ///    <trace autoflush="true" indentsize="2">
    ///       <listeners>
    ///          <add name="textListener" 
    ///             type="System.Diagnostics.TextWriterTraceListener" 
    ///             initializeData="Trace.txt" />
    ///          <add name="remoteListener"
    ///             type="MeltaZo.GarteTra.RemoteTraceListener, GarteTra" />
    ///       </listeners>
    ///    </trace>
    /// </system.diagnostics>
    /// </code>
    /// <para>Next, create the remote server constructor
    /// code in a debugging session:</para>
    /// <code>
    /// RemoteTraceServer form = new RemoteTraceServer();
    /// form.Show();
    /// form.ClearTrace();
    /// </code>
    /// </example>
    [ComVisible(false)]
    public class RemoteTraceListener : TraceListener {
        #region Constructor and data members

        #region Private members

        /// <summary>Channel of the port to contact to display trace output in the
        /// associated console.</summary>
        private const String Channel = "TaldarenChannel";

        /// <summary>Port to display the trace output in the associated console.</summary>
        private static String Port = "TracePort";

        /// <summary>Create a member variable to keep track of the remote
        /// object from which we are tracing.</summary>
        private IRemoteTraceView _tracer = null;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the fixed channel name that must be used to connect to the remote tracing application.
        /// </summary>
        public static String ChannelName {
            get { return Channel; }
        }

        /// <summary>
        /// Gets the fixed port name that must be used to connect to the remote tracing application.
        /// </summary>
        public static String PortName {
            // Port is static, so this returns the port most recently given to any listener's
            // constructor.
            get { return Port; }
        }

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Start the trace listener with the default port.
        /// </summary>
        public RemoteTraceListener()
            : this(Port) {
        }

        #region AttemptChannelRecovery

        /// <summary>
        /// DateTime.MinValue means no outage is being timed. Any other value is the moment the
        /// first dropped write was seen after the proxy was lost.
        /// </summary>
        private DateTime _lastErrorTimestamp = DateTime.MinValue;

        /// <summary>
        /// Start the trace listener indicating which remote port to check over.
        /// </summary>
        /// <param name="portName">Remote port number open for communication from client to server.</param>
        public RemoteTraceListener(String portName) {
            // Assigning the static field changes the port for every listener and for PortName. The
            // default constructor passes Port back to itself, so it keeps the last value assigned,
            // which starts as TracePort.
            Port = portName;
            // Activator.GetObject only builds a proxy. A server that is not running is found out
            // only when the first TraceStatus call throws.
            AttemptConnection();
        }

        #endregion

        #endregion
        #endregion

        #region Trace activity

        #region Write and WriteLine implementation

        /// <summary>
        /// Write output to the remote trace server after a connection is established.
        /// </summary>
        /// <param name="message">Message string being sent to the remote tracing application.</param>
        public override void Write(String message) {
            //If the tracer object isn't alive then try to reactivate it!
            //Otherwise execution will fail in the call to 
            //IRemoteTraceView.TraceStatus
            if (_tracer == null) {
                // The message in this call is always discarded, even if recovery reconnects. Only
                // later writes use the new proxy.
                AttemptChannelRecovery();
                return;
            }
            // Any exception from the remote call clears the proxy. The next Write then starts the
            // one-minute recovery timer.
            try {
                _tracer.TraceStatus(message);
            } catch (Exception) {
                //Reset the tracer because of this failure.
                _tracer = null;
            }
        }

        /// <summary>
        /// Write output to the remote trace server with a line terminator after
        /// a connection is established with the remote console.
        /// </summary>
        /// <param name="message">Message string being sent to the remote tracing application.</param>
        public override void WriteLine(String message) {
            // No line terminator is added, so the remote view receives the same text as from
            // Write.
            Write(message);
        }

        #endregion

        #region Connection methods

        /// <summary>
        ///	If the tracer object is dead then try to reactivate it at least every 1 minute!
        /// This mechanism is the recovery mechanism in case the remote tracing server
        /// or application has to restart during a debugging session.
        /// </summary>
        private void AttemptChannelRecovery() {
            if (_tracer == null) {
                // The first write after a failure only records the time. This guarantees at least
                // one minute between the failure and the next connection attempt.
                if (_lastErrorTimestamp == DateTime.MinValue) {
                    _lastErrorTimestamp = DateTime.Now;
                    return;
                }
                var elapsedTime = new TimeSpan(DateTime.Now.Ticks - _lastErrorTimestamp.Ticks);
                // The test is strictly greater than one minute. For example, if the timer starts
                // at 10:00:00, a write at 10:00:30 does nothing and a write at 10:01:05
                // reconnects.
                if (elapsedTime.TotalMinutes > 1) {
                    AttemptConnection();
                    // The timer is reset whether or not the connection worked. If it failed,
                    // _tracer stays null and the next write starts a new one-minute wait.
                    _lastErrorTimestamp = DateTime.MinValue;
                }
            }
        }

        /// <summary>Attempt to link the client application to the remote trace
        /// control over a socket channel.</summary>
        /// <returns><b>True</b> if successful, otherwise <b>false</b>.</returns>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private Boolean AttemptConnection() {
            var culture = CultureInfo.InvariantCulture;
            const string template = "ipc://{0}/{1}"; //Interprocess communications
            var remoteAddress = String.Format(culture, template, Channel, Port);
            try {
                //Tell .NET to use the proxy that it generated for us earlier!
                //So when the tracing class is created, it identifies the class type
                //as the proxy object (IRemoteTraceView) and the constructor to bind
                //to the remote object can now succeed because the remote tracing view
                //system has been contacted and 'touched'.
                _tracer = (IRemoteTraceView)Activator.GetObject(typeof(IRemoteTraceView), remoteAddress);
                return true;
            } catch (RemotingException e) {
                // Only RemotingException is handled here. Other exceptions go back to the
                // constructor or through AttemptChannelRecovery out of Write.
                Console.WriteLine(e.Message);
                _tracer = null;
                return false;
            }
        }
        #endregion
        #endregion
    }
}
