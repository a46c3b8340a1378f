/*
 * A unit of work with a result, run either on the calling thread or on a BackgroundWorker whose
 * completion goes to processWorker_RunWorkerCompleted with the result in e.Result.
 */
using System;
using System.ComponentModel;

namespace MeltaZo.GarteTra
{
    public abstract class ProcessWorker<T>
    {
        /// <summary>The work; its return value is the result.</summary>
        protected abstract T Process();

        /// <summary>Runs the work on the calling thread and returns its result.</summary>
        public T Execute()
        {
            return Process();
        }

        /// <summary>Runs the work on a background thread; processWorker_RunWorkerCompleted
        /// receives the result.</summary>
        public void ExecuteAsync()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate(object sender, DoWorkEventArgs e) { e.Result = Process(); };
            worker.RunWorkerCompleted += processWorker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        public virtual void processWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
    }
}
