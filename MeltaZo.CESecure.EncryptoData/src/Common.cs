/*
 * Classifies volume device names by prefix: \??\ marks a file-hosted vault and \Device\ a
 * device-hosted volume, and the vault prefix can be stripped off. ApplicationBase works out the
 * entry assembly's directory on first read and caches it in a static field. Alongside these sit
 * the result codes for format, mount and dismount, plus the credential, format, progress and
 * partition type enums.
 */
using System;
using System.IO;
using System.Reflection;
using MeltaZo.GarteTra;


namespace MeltaZo.CESecure.EncryptoData
{
    public delegate EncryptoStatusResponse EncryptoStatusCallback( long current, long max );
	
    public static class Common
    {
        public const string VaultHeader = "\\??\\";
        private const string DeviceHeader = "\\Device\\";

        public static bool IsVaultDeviceName( string vaultDriveName )
        {
            // Ordinal comparison matches the literal \??\ characters whatever the current culture.
            return vaultDriveName.StartsWith( VaultHeader, StringComparison.Ordinal );
        }


        /// <summary>
        /// Utility to remove the special header from a file-hosted vault device name.
        /// </summary>
        /// <param name="vaultDriveName">The vault device name with the special
        /// header.</param>
        /// <returns>The vault device name without the special header.</returns>
        public static String ParseVaultDeviceName(string vaultDriveName)
        {
            MeltaZo.GarteTra.ParameterCheck.NullParameterCheck<string>( vaultDriveName, "vaultDriveName" );

            // A name without the prefix comes back unchanged, so a second call does nothing more:
            // \??\D:\vault.vol gives D:\vault.vol, and D:\vault.vol stays as it is.
            if ( vaultDriveName.StartsWith( VaultHeader, StringComparison.Ordinal ) )
            {
                return vaultDriveName.Substring( VaultHeader.Length );
            }
            return vaultDriveName;
        }

        public static bool IsVolumeFileHosted( string path )
        {
            MeltaZo.GarteTra.ParameterCheck.NullParameterCheck<string>( path, "path" );

            return path.StartsWith( VaultHeader, StringComparison.Ordinal );
        }

        public static bool IsVolumeDeviceHosted( string path )
        {
            MeltaZo.GarteTra.ParameterCheck.NullParameterCheck<string>( path, "path" );

            // Case is ignored, so \device\Harddisk0\Partition1 also counts. The vault prefix has
            // no letters, so its ordinal test loses nothing by being case-sensitive.
            return path.StartsWith( DeviceHeader, StringComparison.OrdinalIgnoreCase );
        }

        // maintain the application base
        private static string _appBase;

        public static string ApplicationBase
        {
            get
            {
                // Null means not yet computed. The directory is found once and reused for every
                // later read.
                if ( _appBase == null )
                {
                    SetApplicationBase();
                }
                return _appBase;
            }
        }

        private static void SetApplicationBase()
        {
            Assembly entryAssem = Assembly.GetEntryAssembly();
            _appBase = entryAssem.CodeBase;
            _appBase = Path.GetDirectoryName( _appBase );
            // OrdinalIgnoreCase also catches FILE:\. A path without this prefix is kept as it is.
            if ( _appBase.StartsWith( "file:\\", StringComparison.OrdinalIgnoreCase ) )
            {
                _appBase = _appBase.Substring( "file:\\".Length );
            }
        }
    }

    /// <summary>
    /// Values are explicit and skip some numbers, such as 5 and 22 to 31, so casting an arbitrary
    /// integer to this enum can yield an unnamed value.
    /// </summary>
    public enum FormatResult
    {
        Success = 0,
        OSError = 1,
        OutOfMemory = 2,
        PasswordWrong = 3,
        VolumeFormatBad = 4,
        DriveNotFound = 6,
        FilesOpen = 7,
        VolumeSizeWrong = 8,
        CompressionNotSupported = 9,
        PasswordChangeVolumeType = 10,
        PasswordChangeVolumeVersion = 11,
        VolumeSeeking = 12,
        VolumeWriting = 13,
        FilesOpenLock = 14,
        VolumeReading = 15,
        DriverVersion = 16,
        NewVersionRequired = 17,
        CipherInitFailure = 18,
        CipherInitWeakKey = 19,
        SelfTestsFailed = 20,
        SectorSizeIncompatible = 21,
        VolumeAlreadyMounted = 32,
        NoFreeDrives = 34,
        FileOpenFailed = 35,
        VolumeMountFailed = 36,
        InvalidDevice = 37,
        AccessDenied = 38,
        ModeInitFailed = 39,
        DoNotReport = 100,
        Error = -1,
    }

    /// <summary>
    /// Below 1024, only the three Success values are positive, and every other member is zero or
    /// negative. NotMounted and Unknown sit apart at 1024 and 1025.
    /// </summary>
    public enum MountResult
    {
        MountingAbortedByUser = -99,
        InvalidDriveLetter = -8,
        InvalidPassword = -7,
        NoCachedPassword = -6,
        Failed5 = -5,
        FileLocked = -3,
        DriveLetterUnavailable = -2,
        AlreadyMounted = -1,
        Failed0 = 0,
        Success = 1,
        SuccessShared = 2,
        SuccessReadOnly = 3,
        IllegalAbort = -9,
        CreateMountPointFailed = -10,
        BadAlgorithmId = -11,
        KeyInitializationPending = -12,
        InvalidCredential = -13,
        AllocationFailed = -14,
        AllocationTimeOut = -15,
        NotMounted = 1024,
        Unknown = 1025,
    }
		
    public enum DismountResult
    {
        Success = 1,
        Failed = 0,
        FailedLockedFiles = -1,
    }
		
    /// <summary>
    /// Flags lets members combine by bitwise OR: Primary | Custodial is 5, and masking with 4 tests
    /// for Custodial.
    /// </summary>
    [Flags]
    public enum CredentialTypes
    {
        Primary = 1,
        Administrative = 2,
        Custodial = 4,
    }
    public enum DriveFormat {
        None,
        Fat32,
        Ntfs,
        ExFat,
        Encrypto
    }
    /// <summary>
    /// NotStarted and None are 0, the default of an unassigned field of these types.
    /// </summary>
    public enum EncryptoStatusState
    {
        Canceled = -1,
        NotStarted = 0,
        Running = 1,
        Complete = 2,
    }

    public enum EncryptoStatusResponse
    {
        None = 0,
        Continue,
        Pause,
        Cancel
    }
    // custodial credential related enums --
    public enum PasswordComplexity
    {
        SixCharactersMinimum = 0,
        EightCharactersMinimumThreeClassesMinimum = 1
    }
    public enum ComplexityError
    {
        NoError,
        PasswordTooShort,
        PasswordMissingClasses,
        InvalidComplexity
    }

    /// <summary>
    /// Every value is distinct, so a cast code maps to one name. Unknown at -1 lies outside the
    /// one-byte range 0x00 to 0xFF used by the others.
    /// </summary>
    public enum PartitionType
    {
        EmptyUnused = 0x00,
        Extended = 0x05,
        Xint13Extended = 0x0F,
        Unformatted = 0x10,
        FAT12 = 0x01,
        FAT16 = 0x04,
        FAT32 = 0x0B,
        Dell = 0x08,
        Config = 0x12,
        HiddenFat = 0x11,
        Huge = 0x06,
        Ntfs = 0x07,
        HiddenNtfs = 0x17,
        CESecure = 0x1F,
        PMagicRecovery = 0x3C,
        HiddenNetWare = 0x3D,
        LinuxMinix = 0x41,
        SfsLdmLinuxSwap = 0x42,
        Novell = 0x51,
        EZDrive = 0x55,
        OS2BM = 0x0A,
        Xenix = 0x02,
        Unix = 0x63,
        ScramDisk = 0x74,
        XoslFS = 0x78,
        Minix = 0x80,
        LinuxSwap = 0x82,
        Linux = 0x43,
        HiddenLinux = 0xC2,
        NtfsVolumeSet = 0x86,
        BsdOS = 0x9F,
        Hibernation = 0xA0,
        Bsd = 0xA5,
        MacOsx = 0xA8,
        NetBsd = 0xA9,
        MacOsxBoot = 0xAB,
        BsdiBsdSwap = 0xB8,
        HiddenLinuxSwap = 0xC3,
        VMWare = 0xFB,
        VMWareSwap = 0xFC,
        LinuxRaid = 0xFD,
        WinNTHidden = 0xFE,
        Other = 0xFF,
        Unknown = -1
    }

    public enum ProductEdition
    {
        ReadOnly = 0,
        Standard = 1,
        Professional = 2,
        OnTheGo = 3
    }
}
