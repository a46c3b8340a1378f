/*
 * Keeps the user's mount and locking choices in static fields, so every part of the program reads
 * and writes one shared set; all flags start false.
 */
namespace CESecureClient
{
    class VaultOptions
    {
        private static bool _launchFileExplorer = false;
        private static bool _openAsReadOnly = false;
        private static bool _openAsRemovable = false;
        /// <summary>
        /// Read by Program after the main form closes to decide whether to force every drive to
        /// dismount.
        /// </summary>
        private static bool _lockOnExit = false;
        private static bool _lockOnIdle = false;
        /// <summary>
        /// Passed as the idle timeout to Processor.DismountIdleVolumes before each mount; the unit
        /// is whatever that call expects.
        /// </summary>
        private static int _idleTimeOut = 20;

        public static bool LaunchFileExplorer
        {
            get => _launchFileExplorer;
            set => _launchFileExplorer = value;
        }

        public static bool OpenAsReadOnly
        {
            get => _openAsReadOnly;
            set => _openAsReadOnly = value;
        }

        public static bool OpenAsRemovable
        {
            get => _openAsRemovable;
            set => _openAsRemovable = value;
        }

        public static bool LockOnExit
        {
            get => _lockOnExit;
            set => _lockOnExit = value;
        }

        public static bool LockOnIdle
        {
            get => _lockOnIdle;
            set => _lockOnIdle = value;
        }

        public static int IdleTimeOut
        {
            get => _idleTimeOut;
            set => _idleTimeOut = value;
        }
    }
}
