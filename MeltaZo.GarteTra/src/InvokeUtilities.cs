/*
 * Raises a delegate on each of its subscribers in turn. When a subscriber's target implements
 * ISynchronizeInvoke and reports InvokeRequired, the call is posted to that target's thread;
 * otherwise it is called directly. The public overloads only pack an argument array that matches
 * the handler's signature. A null delegate is ignored.
 */
using System;
using System.ComponentModel;

namespace MeltaZo.GarteTra
{
    public static class InvokeUtilities
    {
        /// <summary>
        /// Raises a delegate with respect to the sender.
        /// </summary>
        /// <param name="method">Delegate method that is about to be raised on the sender's thread.</param>
        /// <param name="sender">The owner that raised the event. If null is passed the
        /// delegate will be invoked from the current thread.</param>
        /// <param name="args">The argument that is passed to the delegate. Method prototype must be
        /// (object sender, EventArgs args).</param>
        public static void InvokeEvent(this Delegate method, object sender, EventArgs args)
        {
            if (method == null)
                return;

            // The order must match the handler's parameters: DynamicInvoke and BeginInvoke bind by
            // position, so a handler of another shape throws.
            object[] parameters = new object[] { sender, args };
            InvokeEventWorker(method, parameters);
        }

        /// <summary>
        /// Raises a delegate with respect to the sender.
        /// </summary>
        /// <param name="method">Delegate method that is about to be raised on the sender's thread.</param>
        /// <param name="args">The argument that is passed to the delegate. Method prototype must be
        /// (EventArgs args).</param>
        public static void InvokeEvent(Delegate method, EventArgs args)
        {
            if (method == null)
                return;

            object[] parameters = new object[] { args };
            InvokeEventWorker(method, parameters);
        }

        /// <summary>
        /// Raises a delegate with respect to the sender.
        /// </summary>
        /// <param name="method">Delegate method that is about to be raised on the sender's thread.</param>
        /// <param name="args">The argument that is passed to the delegate. Method prototype must be
        /// (object args).</param>
        public static void InvokeEvent(Delegate method, object args)
        {
            if (method == null)
                return;

            // The same one-element array as the EventArgs overload; passing an EventArgs value
            // selects that overload instead of this one.
            object[] parameters = new object[] { args };
            InvokeEventWorker(method, parameters);
        }

        private static void InvokeEventWorker(Delegate method, object[] parameters)
        {
            try
            {
                // Each subscriber is handled separately, so a control target can be marshalled
                // while other targets run on the calling thread.
                Delegate[] delegates = method.GetInvocationList();
                foreach (Delegate del in delegates)
                {
                    ISynchronizeInvoke sync = del.Target as ISynchronizeInvoke;

                    // BeginInvoke returns without waiting, so exceptions from those handlers do
                    // not reach this catch; direct calls run synchronously in invocation-list
                    // order.
                    if (sync != null && sync.InvokeRequired)
                        sync.BeginInvoke(del, parameters);
                    else
                        del.DynamicInvoke(parameters);
                }
            }
            catch (Exception ex)
            {
                    // DynamicInvoke wraps a handler's exception in TargetInvocationException, so
                    // the inner one is rethrown for the caller, and one without an inner exception
                    // is rethrown as it is; subscribers later in the list are not called.
                    if (ex.InnerException == null)
                        throw;
                    throw ex.InnerException;
            }
        }
    }
}
