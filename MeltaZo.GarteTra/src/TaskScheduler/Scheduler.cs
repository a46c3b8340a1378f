/*
 * Owns one TaskList for its whole lifetime and exposes it through Tasks. TargetComputer reads and
 * writes the list's own property, so setting the computer here or on Tasks changes the same value.
 */
using System;

namespace MeltaZo.GarteTra.TaskScheduler {
    /// <summary>This class is the central point of controlling the local or remote task
    /// scheduler and is provided for convenience. It is suggested that you use this class
    /// instead of invoking the collections directly.</summary>
    /// <remarks>This class is a copy of the scheduler.cs and acts as the central hub to
    /// Task classes.</remarks>
    public class Scheduler {
        /// <summary>
        /// Readonly, so the list created in a constructor is the one Tasks always returns.
        /// </summary>
        private readonly TaskList tasks;

        /// <summary>Default class constructor to initialize a new instance.</summary>
        public Scheduler() {
            tasks = new TaskList();
        }

        /// <summary>Create an instance of the Scheduler class that initializes the remote computer name with
        /// the specified value.</summary>
        /// <param name="computer">The name of the remote computer that will be targeted.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="computer"/> must be a valid
        /// computer on the network.</exception>
        public Scheduler(string computer) {
            tasks = new TaskList();
            // The name goes straight to the TaskList, and any validation or exception for it comes
            // from there.
            TargetComputer = computer;
        }

        /// <summary>Get or set the name of the remote computer targeted for tasks.</summary>
        public string TargetComputer {
            get { return tasks.TargetComputer; }
            set { tasks.TargetComputer = value; }
        }

        /// <summary>Get the list of scheduled tasks that have been trasferred to the list
        /// of tasks that are to be ran.</summary>
        public TaskList Tasks {
            get { return tasks; }
        }
    }
}
