/*
 * The list of scheduled tasks that a Scheduler owns; it holds the computer that its tasks target.
 */
using System;

namespace MeltaZo.GarteTra.TaskScheduler {
    /// <summary>The scheduled tasks of the local or a remote computer.</summary>
    public class TaskList {
        private string targetComputer;

        /// <summary>Get or set the name of the computer targeted for tasks.</summary>
        /// <exception cref="ArgumentNullException">The name must be set.</exception>
        public string TargetComputer {
            get { return targetComputer; }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }
                targetComputer = value;
            }
        }
    }
}
