/*
 * Keeps the user's mount and locking choices in static fields, so every part of the program reads
 * and writes one shared set; all flags start false.
 */
namespace CESecureClient
{
    class VaultOptions
    {
        private static bool LaunchFileExplorer = false;
        private static bool OpenasReadOnly = false;
        private static bool OpenasRemovable = false;
        /// <summary>
        /// Read by Program after the main form closes to decide whether to force every drive to
        /// dismount.
        /// </summary>
        private static bool LockonExit = false;
        private static bool LockOnIdle = false;
        /// <summary>
        /// Passed as the idle timeout to Processor.DismountIdleVolumes before each mount; the unit
        /// is whatever that call expects.
        /// </summary>
        private static int IdleTimeOut = 20;

        public static bool launchFileExplorer
        {
            get => LaunchFileExplorer;
            set => LaunchFileExplorer = value;
        }

        public static bool openAsReadOnly
        {
            get => OpenasReadOnly;
            set => OpenasReadOnly = value;
        }

        public static bool openAsRemovable
        {
            get => OpenasRemovable;
            set => OpenasRemovable = value;
        }

        public static bool lockOnExit
        {
            get => LockonExit;
            set => LockonExit = value;
        }

        public static bool lockOnIdle
        {
            get => LockOnIdle;
            set => LockOnIdle = value;
        }

        public static int idleTimeOut
        {
            get => IdleTimeOut;
            set => IdleTimeOut = value;
        }
    }
}
