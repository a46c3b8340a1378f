/*
 * Raises an event on a thread pool thread so that the caller returns at once. EventInfo carries
 * the sender, delegate and arguments to the worker. The worker passes them to InvokeUtilities, so
 * subscribers that are controls still run on their own thread.
 */
using System;
using System.Threading;
using System.Diagnostics;

namespace MeltaZo.GarteTra
{
    public static class EventUtilities
    {
        public static void RaiseEventAsynchronously(object sender, Delegate eventDelegate, EventArgs eventArgs)
        {
            // useSender is always true here, so the worker always uses the (sender, args)
            // overload.
            EventInfo info = new EventInfo(true, sender, eventDelegate, eventArgs);
            ThreadPool.QueueUserWorkItem(new WaitCallback(EventThreadProc), info);
        }

        private static void EventThreadProc(object stateInfo)
        {
            EventInfo info = (EventInfo)stateInfo;
            // Exceptions from directly invoked handlers are raised on the pool thread, not
            // returned to the caller of RaiseEventAsynchronously.
            if (info.UseSender)
                InvokeUtilities.InvokeEvent(info.Delegate, info.Sender, info.Arguments);
            else
                InvokeUtilities.InvokeEvent(info.Delegate, info.Arguments);
        }
    }

    /// <summary>
    /// Read-only holder for one queued raise; all values are set in the constructor.
    /// </summary>
    internal class EventInfo
    {
        private bool _useSender;
        private object _sender;
        private Delegate _eventDelegate;
        private EventArgs _eventArguments;

        public bool UseSender { get { return _useSender; } }
        public object Sender
        {
            get
            {
                // Sender is only meaningful when UseSender is set; debug builds assert this.
                Debug.Assert(_useSender == true);
                return _sender;
            }
        }
        public Delegate Delegate { get { return _eventDelegate; } }
        public EventArgs Arguments { get { return _eventArguments; } }

        public EventInfo(
            bool useSender,
            object sender,
            Delegate eventDelegate,
            EventArgs args
            )
        {
            _useSender = useSender;
            _sender = sender;
            _eventDelegate = eventDelegate;
            _eventArguments = args;
        }
    }
}
