/*
 * Carries out the automatic operations requested on the command line. ProcessCommandLine reads
 * ProgramArguments and runs at most one of these: mount device, mount vault, encrypt device,
 * encrypt vault or dismount. Each public Auto method checks its arguments, builds mount or format
 * options and password credentials, and hands them to the shared General.Engine through an
 * overload that reports success as a bool. Device encryption polls a volatile completion flag. The
 * status callback sets that flag once the reported sector reaches the total, and it also copies
 * progress into vMax and vProgress. DismountRemovedDrives is a separate sweep that dismounts vault
 * mounts whose file has disappeared.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;
    using System.Diagnostics;
    using System.Security.Principal;
    using System.Globalization;

    using MeltaZo.CESecure.EncryptoData;

    using MeltaZo.CESecure.EncryptoController;
    using System.Security;
    using System.Security.Permissions;

    /// <summary>
    /// Encryption helper class
    /// </summary>
    public static class EncryptionProcesses
    {
        /// <summary>
        /// Set by AutoEncryptStatusUpdate and polled by AutoEncryptDevice. Because it is volatile,
        /// each pass of the polling loop reads the current value instead of a cached one.
        /// </summary>
        private static volatile bool _autoEncryptComplete;
        /// <summary>
        /// Progress snapshot written only by AutoEncryptStatusUpdate, holding the total sector
        /// count. vProgress below holds the last sampled sector.
        /// </summary>
        public static long vMax;
        public static long vProgress;

        /// <summary>
        /// Code that links to this method must hold unmanaged-code permission.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool ProcessCommandLine()
        {
            // Read before dispatch and returned unchanged, whichever action runs and whether or
            // not it succeeds.
            bool quietRun = ProgramArguments.Quiet;

            // Only the first matching branch runs, so the device mount takes precedence over vault
            // mount, dismount and both encrypt modes. With no flag set and no dismount letter,
            // nothing runs.
            if (ProgramArguments.AutoMountDevice)
            {
                AutoMountDevice();
            }
            else if (ProgramArguments.AutoMountVault)
            {
                AutoMountVault();
            }
            else if (ProgramArguments.AutoDismount)
            {
                AutoDismountDrive();
            }
            else if (ProgramArguments.AutoEncryptDevice)
            {
                AutoEncryptDevice();
            }
            else if (ProgramArguments.AutoEncryptVault)
            {
                AutoEncryptVault();
            }
            else if (!String.IsNullOrEmpty(ProgramArguments.DismountDriveLetter))
            {
                AutoDismountDrive();
            }

            // return a value indicating whether we're going to run quiet or not
            return quietRun;
        }


        public static void DismountRemovedDrives()
        {
            List<AvailableDrive> mountedDrives = General.Engine.GetMountedDrives();
            // Mounts are checked one by one. Vault mounts are recognised by the Common.VaultHeader
            // prefix on the drive name, and device-hosted mounts are handled separately.
            foreach (AvailableDrive drive in mountedDrives)
            {
                // First check to see if this is a file based mount
                if (drive.DriveName.StartsWith(Common.VaultHeader, StringComparison.InvariantCulture))
                {
                    // The rest of the name after the header is the vault file path, so the header
                    // followed by C:\a.vault gives C:\a.vault.
                    string path = drive.DriveName.Substring(Common.VaultHeader.Length);
                    if (!File.Exists(path))
                    {
                        // The dismount is forced (true), since the backing file is already gone.
                        General.Engine.DismountVolume(drive.DriveLetter, true);
                    }
                }
                else if (Common.IsVolumeDeviceHosted(drive.DriveName))
                {
                   // No drive is passed. This call is made once for each device-hosted mount found
                   // in the list.
                   General.Engine.DismountRemovedVolumes();
                }
            }
        }


        /// <summary>
        /// Performs an automatic mounting of a device drive
        /// </summary>
        /// 
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void AutoMountDevice()
        {
            // With no password callback, a mount with no command-line password just returns
            // without any message.
            AutoMountDevice(null);
        }


        /// <summary>
        /// Mounts the disk and partition named by MountDeviceNumber and MountPartition onto
        /// MountTargetDrive. The password comes from the command line or, failing that, from
        /// passwordCallback.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void AutoMountDevice(RetrievePassword passwordCallback)
        {
            // Find out which drive we need to mount
            AvailableDrive device = GetDeviceDrive(ProgramArguments.MountDeviceNumber, ProgramArguments.MountPartition);
            // No encryptable drive parsed to the requested disk and partition numbers.
            if (device == null)
            {
                Console.WriteLine("Invalid Device/Partition specified for mount device");
                return;
            }

            // Disk 1, partition 2 gives \Device\Harddisk1\Partition2. This name is used only in
            // the prompt and the messages; the mount itself uses the matched device.
            string devicename = String.Format(CultureInfo.InvariantCulture, @"\Device\Harddisk{0}\Partition{1}",
                                    ProgramArguments.MountDeviceNumber,
                                    ProgramArguments.MountPartition);

            string driveLetter = ProgramArguments.MountTargetDrive;

            string password = ProgramArguments.Password;
            if (String.IsNullOrEmpty(password))
            {
                // A null callback, or a callback returning false, cancels the mount without any
                // message.
                if (passwordCallback == null)
                {
                    return;
                }
                RetrievePasswordArgs passwordArgs = new RetrievePasswordArgs(devicename, driveLetter);
                bool retrieveResult = passwordCallback(passwordArgs);
                if (!retrieveResult)
                {
                    return;
                }
                // The callback returns the password by setting it on the args object it was given.
                password = passwordArgs.Password;
            }

            Console.Write("Unlocking Device {0}...", devicename);
            if (AutoMountDrive(device, password, driveLetter))
            {
                // The drive root, such as E:\ for letter E, is opened only after a successful
                // mount.
                Process.Start(driveLetter + @":\");
                string msg = String.Format(CultureInfo.CurrentUICulture, "Device {0} successfully unlocked as {1}", devicename, driveLetter);
                MessageBox.Show(msg, "Unlock Successful", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // Every mount failure ends in this same message, whatever result the engine
                // returned.
                MessageBox.Show("Failed.  Pass Phrase may be invalid or device is not unlockable.", "Unlock Failed");
            }

        }

        /// <summary>
        /// Performs an automatic mounting of a vault file
        /// </summary>
        public static void AutoMountVault()
        {
            // Find out the password
            string password = ProgramArguments.Password;
            // Unlike the device mount, there is no callback fallback: a missing password ends the
            // vault mount.
            if (String.IsNullOrEmpty(password))
            {
                Console.WriteLine("Pass Phrase is missing/invalid");
                return;
            }

            string vaultFile = ProgramArguments.MountVault;
            string driveLetter = ProgramArguments.MountTargetDrive;
            // Only the file's existence is checked. The target drive letter is passed to the
            // engine as given.
            if (!File.Exists(vaultFile))
            {
                Console.WriteLine(@"Invalid Vault file path:" + vaultFile);
                return;
            }

            Console.Write("Unlocking Vault File: {0}", vaultFile);
            if (AutoMountVault(vaultFile, driveLetter, password))
            {
                Console.WriteLine("Success.");
                Console.WriteLine("Vault File {0} unlocked to drive {1}", vaultFile, driveLetter );
            }
            else
            {
                Console.WriteLine("Failed.  Pass Phrase may be invalid or the Vault file is not unlockable.");
            }

        }

        /// <summary>
        /// Finds an avaialble drive from a drive letter
        /// </summary>
        /// <param name="driveLetter">The drive letter to search</param>
        /// <returns>An AvailableDrive object otherwise null</returns>
        private static AvailableDrive GetDeviceDrive(string driveLetter)
        {
            // Only the first character of each letter is compared, case-insensitively, so "e" and
            // "E:" both match drive E. The first matching encryptable drive is returned.
            string upperLetter = driveLetter.ToUpper(CultureInfo.InvariantCulture);
            List<AvailableDrive> drives = General.Engine.GetEncryptableDrives();
            foreach (AvailableDrive drive in drives)
            {
                if (drive.DriveName != null &&
                        drive.DriveLetter != null &&
                        drive.DriveLetter.ToUpper(CultureInfo.InvariantCulture)[0] == upperLetter[0])
                {
                    return drive;
                }
            }
            return null;
        }


        /// <summary>
        /// Finds an avaialble drive from a device and partition number
        /// </summary>
        /// <param name="driveNumber">Number of the drive</param>
        /// <param name="partitionNumber">Partition number of the drive</param>
        /// <returns>An AvailableDrive object otherwise null</returns>
        private static AvailableDrive GetDeviceDrive(int driveNumber, int partitionNumber)
        {
            // Drives whose names fail to parse into disk and partition numbers are skipped, and
            // the first exact match on both numbers is returned.
            List<AvailableDrive> drives = General.Engine.GetEncryptableDrives();
            int checkNumber = -1;
            int checkPartition = -1;

            foreach (AvailableDrive drive in drives)
            {
                if (drive.DriveName != null &&
                    General.ParseHardDiskAndPartitionNumbers(drive.DriveName, out checkNumber, out checkPartition) &&
                    checkNumber == driveNumber &&
                    checkPartition == partitionNumber)
                {
                    return drive;
                }

            }
            return null;
        }

        /// <summary>
        /// Performs an automatic encryption with the specified device drive
        /// </summary>
        public static void AutoEncryptDevice()
        {
            string password = ProgramArguments.Password;
            if (string.IsNullOrEmpty(password))
            {
                Console.WriteLine("Pass Phrase is missing");
                return;
            }

            // Find out which drive we need to encrypt
            AvailableDrive device = null;
            // A drive letter takes precedence over device and partition numbers when both are
            // given.
            if (!String.IsNullOrEmpty(ProgramArguments.EncryptDriveLetter))
            {
                device = GetDeviceDrive(ProgramArguments.EncryptDriveLetter);
            }
            else
            {
                device = GetDeviceDrive(ProgramArguments.EncryptDeviceNumber, ProgramArguments.EncryptPartitionNumber);
            }

            if (device == null)
            {
                Console.WriteLine("Invalid Device/Partition specified for format device");
                return;
            }

            // Format and crypto settings come straight from the command line. AdminPassword, when
            // present, is added below as a second credential.
            FormatOptions formatOpt = new FormatOptions();
            formatOpt.Format = ProgramArguments.EncryptFileSystem;
            formatOpt.QuickFormat = ProgramArguments.EncryptQuickFormat;
            formatOpt.VolumeLabel = ProgramArguments.EncryptVolumeLabel;

            CryptoOptions cryptOptions = new CryptoOptions();
            cryptOptions.Encryption = ProgramArguments.EncryptEncryptionAlgorithm;
            cryptOptions.Hash = ProgramArguments.EncryptDigestAlgorithm;
            // On success in quiet mode, Application.Exit asks the message loops to close and
            // returns, so "Success." is still written. Otherwise a message box confirms
            // completion.
            if (AutoEncryptDevice(device, formatOpt, cryptOptions, password, ProgramArguments.AdminPassword))
            {
                if (ProgramArguments.Quiet)
                {
                    Application.Exit();
                }
                else
                {
                    MessageBox.Show("Format complete", "Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                Console.WriteLine("Success.");
            }
            else
            {
                Console.WriteLine("Failed.");
            }
        }

        public static void AutoEncryptVault()
        {
            // Find out the password
            string password = ProgramArguments.Password;
            // Same password check as for device encryption, but the target is the VaultFile path
            // with the requested VaultSize, and no admin credential is added.
            if (string.IsNullOrEmpty(password))
            {
                Console.WriteLine("Pass Phrase is missing");
                return;
            }

            string vaultFile = ProgramArguments.VaultFile;
            long vaultSize = ProgramArguments.VaultSize;

            // Only a null path is rejected here; any other path goes on to the engine.
            if (vaultFile == null)
            {
                Console.WriteLine("Invalid/Missing Vault specified for format Vault file");
                return;
            }

            CoreOption<DriveFormat> format = ProgramArguments.EncryptFileSystem;
            EncryptionAlgorithm cryptAlgorithm = ProgramArguments.EncryptEncryptionAlgorithm;
            HashAlgorithm    digestAlgorithm = ProgramArguments.EncryptDigestAlgorithm;
            string driveLabel = ProgramArguments.EncryptVolumeLabel;
            FormatOptions formatOpt = new FormatOptions();
            formatOpt.Format = format;
            formatOpt.QuickFormat = ProgramArguments.EncryptQuickFormat;
            formatOpt.VolumeLabel = driveLabel;
            CryptoOptions cryptOptions = new CryptoOptions();
            cryptOptions.Encryption = cryptAlgorithm;
            cryptOptions.Hash = digestAlgorithm;
            if (AutoEncryptVault(vaultFile, vaultSize, formatOpt, cryptOptions, password))
            {
                Console.WriteLine("Success.");
            }
            else
            {
                Console.WriteLine("Failed.");
            }
        }

        public static void AutoDismountDrive()
        {
            // A missing letter returns silently. Otherwise the letter is matched against the
            // mounted drives and that drive is force-dismounted.
            string driveLetter = ProgramArguments.DismountDriveLetter;
            if (driveLetter == null)
            {
                return;
            }
            // "e:" becomes "E:", which matches a mounted drive whose letter starts with E.
            driveLetter = driveLetter.ToUpper(System.Globalization.CultureInfo.InvariantCulture);

            // Find an available drive
            // The drive name is stored in the Available drive name
            AvailableDrive mountedDrive = null;

            List<AvailableDrive> drives = General.Engine.GetMountedDrives();
            foreach (AvailableDrive drive in drives)
            {
                if (drive.DriveName != null &&
                    !String.IsNullOrEmpty(drive.DriveLetter) &&
                    drive.DriveLetter.ToUpper(System.Globalization.CultureInfo.InvariantCulture)[0] == driveLetter[0])
                {
                    // The first mounted drive with a matching first letter is used, and its stored
                    // letter is the one dismounted.
                    mountedDrive = drive;
                    break;
                }
            }

            if (mountedDrive == null)
            {
                // No mounted drive uses that letter, so nothing is dismounted.
                Console.WriteLine("Invalid unlock drive letter.");
                return;
            }

            // Finally dismount the drive
            if (!AutoDismountDrive(mountedDrive.DriveLetter, true))
            {
                Console.WriteLine("Failed to lock drive " + mountedDrive.DriveLetter);
                return;
            }

            Console.WriteLine("Locked drive " + mountedDrive.DriveLetter);
        }


        /// <summary>
        /// Performs a mount operation
        /// </summary>
        /// <param name="vaultFile">Full path to the file</param>
        /// <param name="driveLetter">Drive letter to mount to</param>
        /// <param name="password">Vault password</param>
        /// <returns>True on success otherwise false</returns>
        internal static bool AutoMountVault(string vaultFile, string driveLetter, string password)
        {
            // The options tell the engine not to open Explorer windows. The device mount path
            // opens the drive itself with Process.Start after success.
            MountOptionsManaged mountOptions = new MountOptionsManaged();
            mountOptions.DriveLetter = driveLetter;
            mountOptions.OpenExplorerWindows = false;

            // The string is a first pass phrase, replaced at once by setting its Password value.
            SingleCredential credential = new SingleCredential("Primary Password");
            credential.Password.Value = password;

            // The vault is built with size -1 here, unlike AutoEncryptVault, which passes the
            // requested VaultSize.
            Vault vault = new Vault(vaultFile, -1);   
            MountResult result = General.Engine.MountVault(driveLetter, vault, mountOptions, credential);
            // Any result other than MountResult.Success counts as failure.
            return (result == MountResult.Success);
        }

        private static bool AutoMountDrive(AvailableDrive drive, string password, string driveLetter)
        {
            MountOptionsManaged mountOptions = new MountOptionsManaged();
            mountOptions.DriveLetter = driveLetter;
            mountOptions.OpenExplorerWindows = false;

            // Same single-password credential as the vault mount, but the engine mounts the
            // matched device.
            SingleCredential credential = new SingleCredential("Primary Password");
            credential.Password.Value = password;

            MountResult result = General.Engine.MountDevice(driveLetter, drive, mountOptions, credential);
            return (result == MountResult.Success);
        }

        /// <summary>
        /// Performs a quick encrypt
        /// </summary>
        private static bool AutoEncryptDevice(AvailableDrive drive,
                                              FormatOptions formatOpt,
                                              CryptoOptions cryptOptions,
                                              string password,
                                              string adminPassword)
        {
            // The user password is the first credential, and a non-empty admin password is added
            // as a second one.
            CredentialFormatOptions credOptions =
                new CredentialFormatOptions(new SingleCredential(password));
            if(!string.IsNullOrEmpty(adminPassword))
            {
                credOptions.AddCredential(new SingleCredential(adminPassword));
            }

            // Reset before the format starts, so a true left over from an earlier run cannot end
            // the wait early.
            _autoEncryptComplete = false;
            FormatResult result = General.Engine.FormatDevice(drive, formatOpt, cryptOptions, credOptions, new EncryptoStatusCallback(AutoEncryptStatusUpdate));

            // A successful format waits until the status callback has reported the last sector;
            // a failed one returns false at once.
            while (result == FormatResult.Success && !_autoEncryptComplete)
            {
                // Polls every 10 ms with no timeout, so the wait ends only after the callback
                // reports a sector at or beyond totalSectors.
                System.Threading.Thread.Sleep(10);
            }
            return (result == FormatResult.Success);
        }

        /// <summary>
        /// Performs an encryption of a vault
        /// </summary>
        /// <returns></returns>
        internal static bool AutoEncryptVault(string vaultFile,
                                     long vaultSize,
                                      FormatOptions formatOpt,
                                      CryptoOptions cryptoOpt,
                                      string password)
        {

            CredentialFormatOptions credOptions =
                new CredentialFormatOptions(new SingleCredential(password));
            Vault vault = new Vault(vaultFile, vaultSize);
            // Reset in the same way as for devices, although nothing in this method waits on it.
            _autoEncryptComplete = false;
            // The vault format is synchronous, so its result is the outcome.
            FormatResult result = General.Engine.FormatVault(vault, formatOpt, cryptoOpt, credOptions, new EncryptoStatusCallback(AutoEncryptStatusUpdate));
            return (result == FormatResult.Success);
        }

        /// <summary>
        /// Passes force through to DismountVolume. Only DismountResult.Success gives true.
        /// </summary>
        internal static bool AutoDismountDrive(string driveLetter, bool force)
        {
            DismountResult result = General.Engine.DismountVolume(driveLetter, force);
            return (result == DismountResult.Success);
        }

        /// <summary>
        /// Status callback shared by both formats. Progress is sampled only when sector % 100 is
        /// between 0 and 10, so sectors 200 to 210 update vMax and vProgress but 211 to 299 do not.
        /// Completion is flagged once sector reaches totalSectors, and the answer is always
        /// Continue, so a format is never cancelled from here.
        /// </summary>
        private static EncryptoStatusResponse AutoEncryptStatusUpdate(long sector, long totalSectors)
        {
            if ((sector % 100) <= 10)
            {
                vMax = totalSectors;
                vProgress = sector;
                Console.Write("BOO");
            }
            if (sector >= totalSectors)
            {
                _autoEncryptComplete = true;
            }
            return EncryptoStatusResponse.Continue;
        }
    }

}
