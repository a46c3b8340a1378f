using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Globalization;

using MeltaZo.GarteTra;
using MeltaZo.CESecure.EncryptoData;
using MeltaZo.EncryptoApi;
using MeltaZo.CESecure.EncryptoController;

namespace MeltaZo.CESecure.EncryptoController
{
    /// <summary>
    /// This is a managed controller for the TrueCrypt unmanaged code.  It implements
    /// singleton semantics through a private constructor and a static property that
    /// holds the single instance.
    /// </summary>
    public class TrueCryptController : ICryptography
    {
        #region Fields
        
        private static TrueCryptController _instance = new TrueCryptController();
        /// <summary>
        /// Created once during type initialization. Every caller shares this one instance.
        /// </summary>
        public static TrueCryptController Instance
        {
            get { return _instance; }
        }


        /// <summary>
        /// Default Constructor.
        /// </summary>
        private TrueCryptController()
        {
        }
        #endregion



        /// <summary>
        /// The native status value is cast straight to the managed enum, so the two numbering
        /// schemes must stay in step.
        /// </summary>
        public CryptographyInitializeStatus Initialize(bool useDriverCopy)
        {
            return (CryptographyInitializeStatus)Processor.Initialize(useDriverCopy);
        }


        /// <summary>
        /// Allows the caller to Dismount the provided drive letter.
        /// </summary>
        /// <param name="driveLetter">The drive to dismount.</param>
        /// <param name="forceDismount">Forces a dismount.</param>
        /// <returns>SUCCESS, if the dismount was successful. Failure reason codes 
        ///          otherwise.</returns>
        public DismountResult DismountVolume(string driveLetter, bool forceDismount)
        {
            ParameterCheck.NullParameterCheck(driveLetter, "driveLetter");
            // Only the first character is passed on, upper-cased invariantly. For example, "e:\\"
            // dismounts E. An empty string throws on the index.
            driveLetter = driveLetter.ToUpper(CultureInfo.InvariantCulture);
            Logger.Verbose("TrueCryptController.DismountVolume({0}, {1})", driveLetter, forceDismount);
            DismountResult dismountResult = Processor.DismountVolume(driveLetter[0], forceDismount);
            Logger.Verbose("  Dismount Result = {0}", dismountResult);

            return dismountResult;
        }

        /// <summary>
        /// Allows the caller to mount the drive for a managed Vault instance.
        /// </summary>
        /// <param name="driveLetter">The drive letter with which to mount the device.</param>
        /// <param name="vault">The vault to be mounted.</param>
        /// <param name="mountOptions">Defines how to mount the drive.</param>
        /// <param name="credentials">The credentials to be verified or used to mount the drive.</param>
        /// <returns>The results of the mount operation.</returns>
        public MountResult MountVault(string driveLetter, Vault vault, MountOptionsManaged mountOptions, Credential credentials)
        {
            ParameterCheck.NullParameterCheck(vault, "vault");
            ParameterCheck.NullParameterCheck(credentials, "credentials");
            ParameterCheck.NullParameterCheck(driveLetter, "driveLetter");

            return MountVolume(driveLetter, vault.Path, credentials, mountOptions);            
        }

        public MountResult MountDevice(string driveLetter, AvailableDrive driveData, MountOptionsManaged mountOptions, Credential credentials)
        {
            ParameterCheck.NullParameterCheck(driveData, "driveData");
            ParameterCheck.NullParameterCheck(credentials, "credentials");
            ParameterCheck.NullParameterCheck(driveLetter, "driveLetter");

            // Only the first character of driveLetter is used. Read-only and removable flags are
            // passed as false.
            char driveChar = char.ToUpper(driveLetter[0], CultureInfo.InvariantCulture);

            Logger.Verbose("TrueCryptController.MountDevice({0})", driveLetter);
            MountResult result = Processor.MountDevice(driveChar, driveData, credentials, false, false, mountOptions);
            Logger.Verbose("   Mount Result = {0}", result);

            return result;
        }


        #region Mount
        /// <summary>
        /// Mounts a TrueCrypt volume file to the given drive letter.
        /// </summary>
        /// <param name="driveLetter">The drive letter to mount the volume to.</param>
        /// <param name="devicePath">The file name of the volume to mount.</param>
        /// <param name="login">The credential for the volume to mount.</param>
        /// <param name="mountOptions">Defines how to mount the volume. If no volume name
        /// is set, the file name of the volume is used.</param>
        /// <returns>The results of the mount operation.</returns>
        private static MountResult MountVolume(string driveLetter, string devicePath, Credential login, MountOptionsManaged mountOptions)
        {
            ParameterCheck.NullParameterCheck(driveLetter, "driveLetter");

            // This writes back into the caller's MountOptionsManaged. For example,
            // C:\\data\\work.tc gets the volume name "work" when none was set, and that name stays
            // for later mounts using the same options.
            if (string.IsNullOrEmpty(mountOptions.VolumeName))
            {
                mountOptions.VolumeName = Path.GetFileNameWithoutExtension(devicePath);
            }

            driveLetter = driveLetter.ToUpper(CultureInfo.InvariantCulture);
            Logger.Verbose("TrueCryptController.MountVolume (vault) (letter={0}, path={1})", driveLetter, devicePath);
            // Read-only and removable flags are passed as false here, the same as for devices.
            MountResult result = MeltaZo.EncryptoApi.Processor.MountVault(driveLetter[0], devicePath, login, false, false, mountOptions);
            Logger.Verbose("   Mount Result = {0}", result);

            return result;
        }
        #endregion

        public void MountVaultAsync(string driveLetter, Vault vault, MountOptionsManaged mountOptions, Credential credentials, EventHandler<MountProgressCompleteEventArgs> callback)
        {
            MountVaultProcess process = new MountVaultProcess(vault, driveLetter, mountOptions, credentials, callback);
            process.ExecuteAsync();
        }

        public void MountDeviceAsync(string driveLetter, AvailableDrive driveData, MountOptionsManaged mountOptions, Credential credentials, EventHandler<MountProgressCompleteEventArgs> callback)
        {
            MountDeviceProcess process = new MountDeviceProcess(driveData, driveLetter, mountOptions, credentials, callback);
            process.ExecuteAsync();
        }


        #region ChangeDevicePassword
        /// <summary>
        /// Allows the user to change the password of the user on a managed AvailableDrive
        /// instance. 
        /// </summary>
        /// <param name="driveData">The managed AvailableDrive instance to operate on.</param>
        /// <param name="oldPassword">The old password that has to be correct to run the operation.</param>
        /// <param name="newPassword">The desired new password.</param>
        /// <returns>True if the password was changed, false if the old password was rejected.</returns>
        public bool ChangeDevicePassword(
                                        AvailableDrive driveData, 
                                        Credential oldPassword, 
                                        Credential newPassword)
        {
            ParameterCheck.NullParameterCheck(driveData, "driveData");
            ParameterCheck.NullParameterCheck(oldPassword, "oldPassword");
            ParameterCheck.NullParameterCheck(newPassword, "newPassword");

            // The change targets the device path held in DriveName, for example
            // \\Device\\Harddisk0\\Partition1, and not the drive letter.
            return MeltaZo.EncryptoApi.Processor.ChangeUserPassword(driveData.DriveName, oldPassword.FinalPassword.Value, newPassword.FinalPassword.Value);
        }

        /// <summary>
        /// newPassword is not checked here, unlike in the synchronous version.
        /// </summary>
        public void ChangeDevicePasswordAsync(AvailableDrive driveData, Credential oldPassword, Credential newPassword, EventHandler<ChangePasswordCompleteEventArgs> callback)
        {
            ParameterCheck.NullParameterCheck(driveData, "driveData");
            ParameterCheck.NullParameterCheck(oldPassword, "oldPassword");
            ParameterCheck.NullParameterCheck(callback, "callback");
            
            ChangeDevicePasswordProcess process = new ChangeDevicePasswordProcess(driveData, oldPassword, newPassword, callback);
            process.ExecuteAsync();
        }
        #endregion
        /// <summary>
        /// Allows the user to change the password for a TrueCrypt volume.
        /// </summary>
        /// <param name="vaultInfo">The vault on which we will change the password.</param>
        /// <param name="oldPassword">the user's current password.</param>
        /// <param name="newPassword">the user's new password</param>
        /// <returns>True upon successful password change.</returns>
        #region ChangeVaultPassword
        public bool ChangeVaultPassword(
                                       Vault vaultInfo, 
                                       Credential oldPassword, 
                                       Credential newPassword)
        {
            ParameterCheck.NullParameterCheck(vaultInfo, "vaultInfo");

            // Only vaultInfo is null-checked. A null credential throws a NullReferenceException
            // when FinalPassword is read.
            return MeltaZo.EncryptoApi.Processor.ChangeUserPassword(vaultInfo.Path, oldPassword.FinalPassword.Value, newPassword.FinalPassword.Value);
        }

        public void ChangeVaultPasswordAsync(Vault vaultInfo, Credential oldPassword, Credential newPassword, EventHandler<ChangePasswordCompleteEventArgs> callback)
        {
            ParameterCheck.NullParameterCheck(vaultInfo, "vaultInfo");
            ChangeVaultPasswordProcess process = new ChangeVaultPasswordProcess(vaultInfo, oldPassword, newPassword, callback);
            process.ExecuteAsync();
        }
        #endregion 

        /// <summary>
        /// Opens an explorer window on the requested Mount Point.
        /// </summary>
        /// <param name="driveLetter">The drive letter for which to open a window.</param>
        #region OpenMountWindow
        public
        void OpenExplorerWindow(char driveLetter)
        {
            Processor.OpenVolumeExplorerWindow(driveLetter);
        }
        #endregion


        /// <summary>
        /// Formats a drive for encryption.
        /// </summary>
        /// <param name="drive">The AvailableDrive to format.</param>
        /// <param name="formatOptions">The formatting options to use when formatting
        /// the newly encrypted drive.</param>
        /// <param name="credentialOptions">The credential options to use when formatting
        /// the newly encrypted drive.</param>
        /// <param name="cryptoOptions">The cryptography options to use when formatting
        /// the newly encrypted drive.</param>
        /// <param name="progressCallback">Provides the feedback method to allow the UI
        /// to update with information on the drive formatting process.</param>
        /// <returns>FormatResult to describe the results of the format.</returns>
        #region FormatDevice
        public FormatResult FormatDevice(
            AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions,
            CredentialFormatOptions credentialOptions, EncryptoStatusCallback progressCallback)
        {
            FormatDeviceProcess process = new FormatDeviceProcess(
                progressCallback, null, 
                drive, formatOptions, cryptoOptions, credentialOptions);

            FormatResult result = process.Execute();

            return result;
        }
        #endregion

        public FormatResult FormatVault(
            Vault vaultInfo, FormatOptions formatOptions, CryptoOptions cryptoOptions,
            CredentialFormatOptions credentialOptions, EncryptoStatusCallback progressCallback)
        {
            FormatVaultProcess process = new FormatVaultProcess(
                progressCallback, null,
                vaultInfo, formatOptions, cryptoOptions, credentialOptions);
            
            FormatResult result = process.Execute();

            return result;
        }

        #region FormatDeviceAsync
        public void FormatDeviceAsync(
            AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions,
            CredentialFormatOptions credentialOptions, 
            EventHandler<FormatDeviceStageChangeEventArgs> callback, EncryptoStatusCallback progressCallback)
        {
            FormatDeviceProcess process = new FormatDeviceProcess(
                progressCallback, callback, drive, formatOptions, cryptoOptions, credentialOptions);

            process.ExecuteAsync();
        }
        #endregion

        public void FormatVaultAsync(
            Vault vaultInfo, FormatOptions formatOptions, CryptoOptions cryptoOptions,
            CredentialFormatOptions credentialOptions, EventHandler<FormatDeviceStageChangeEventArgs> callback, EncryptoStatusCallback progressCallback)
        {
            FormatVaultProcess process = new FormatVaultProcess(
                progressCallback, callback, vaultInfo, formatOptions, cryptoOptions, credentialOptions);

            process.ExecuteAsync();
        }

        #region NonCryptoMethods
        /// <summary>
        /// Dismounts any volumes whose underlying drives have been removed.
        /// </summary>
        /// <returns>The number of drives removed.</returns>
        #region DismountRemovedVolumes
        public int DismountRemovedVolumes()
        {
            return MeltaZo.EncryptoApi.Processor.DismountRemovedVolumes();
        }

        #endregion
        /// <summary>
        /// Allows the caller to specify a period of time, in seconds, after which the
        /// EncryptoVolumes, which have not been accessed, will be unmounted.
        /// </summary>
        /// <param name="maxVolumeIdleTimeout">The timeout to specify.</param>
        /// <returns>The number of drive dismounted.</returns>
        #region DismountIdleVolumes
        public int DismountIdleVolumes(int maxVolumeIdleTimeout)
        {
            return MeltaZo.EncryptoApi.Processor.DismountIdleVolumes(maxVolumeIdleTimeout);
        }
        #endregion
        /// <summary>
        /// ForceDismountAll() forcibly dismounts all the TrueCrypt mounted volumes.
        /// </summary>
        #region ForceDismountAll
        public bool ForceDismountAll()
        {
            // Always returns true. No outcome from the native call reaches the caller.
            MeltaZo.EncryptoApi.Processor.ForceDismountAll();
            return true;
        }

        #endregion
        /// <summary>
        /// Retrieves a list of AvailableDrive instances that represent available drives. 
        /// </summary>
        /// <returns>A List of AvailableDrive instances representing available drives.</returns>
        #region GetEncryptableDrives
        public List<AvailableDrive> GetEncryptableDrives()
        {
            return GetAllAvailableFixedDisks();
        }

        public List<AvailableDrive> GetMountableDrives()
        {
            return GetAllAvailableFixedDisks();
        }

        /// <summary>
        /// On Windows 7 the disks are listed through WMI. Every other OS uses the native
        /// enumeration.
        /// </summary>
        private static List<AvailableDrive> GetAllAvailableFixedDisks()
        {
            if (GeneralUtilities.MachineOS == OperatingSystems.Windows7)
            {
                return GetWmiAvailableFixedDisks();
            }
            else
            {
                return Processor.GetAvailableFixedDisks();
            }
        }

        /// <summary>
        /// Each disk partition becomes one AvailableDrive. Any WMI failure silently ends the scan
        /// and returns whatever was collected up to that point, which may be an empty list.
        /// </summary>
        public static List<AvailableDrive> GetWmiAvailableFixedDisks()
        {
            DateTime time = DateTime.Now;
            List<AvailableDrive> driveList = new List<AvailableDrive>();
            AvailableDrive driveInfo = null;

            using (ManagementClass diskDrives = new ManagementClass("Win32_DiskDrive"))
            using (ManagementObjectCollection collection = diskDrives.GetInstances())
            {
                try
                {
                    foreach (ManagementObject disk in collection)
                    {
                        ManagementObjectCollection partitions = disk.GetRelated("Win32_DiskPartition");

                        using (partitions)
                        {
                            foreach (ManagementObject item in partitions)
                            {
                                driveInfo = new AvailableDrive();
                                driveInfo.DeviceSize = Convert.ToInt64(item["Size"], CultureInfo.InvariantCulture);
                                // WMI partition Index is zero-based. Index 0 marks the first
                                // partition on a disk, and only that entry records the disk
                                // number.
                                if (item["Index"] != null && Convert.ToInt32(item["Index"], CultureInfo.InvariantCulture) == 0)
                                {
                                    driveInfo.RootDrive = true;
                                    if (item["DiskIndex"] != null)
                                        driveInfo.DriveNumber = Convert.ToInt32(item["DiskIndex"], CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    driveInfo.RootDrive = false;
                                }
                                driveInfo.DriveName = GetDriveName(item["DiskIndex"], item["Index"]);
                                try
                                {
                                    // The native API takes one-based partition numbers, so WMI
                                    // Index 0 becomes partition 1. A failure here affects only
                                    // this entry, which is marked Unknown rather than ending the
                                    // scan.
                                    driveInfo.PartitionType = Processor.GetPartitionType(Convert.ToInt32(item["DiskIndex"], CultureInfo.InvariantCulture), (Convert.ToInt32(item["Index"], CultureInfo.InvariantCulture) + 1));
                                }
                                catch (Exception)
                                {
                                    driveInfo.PartitionType = PartitionType.Unknown;
                                }
                                // Only the first associated logical disk supplies the letter.
                                // Partitions with no logical disk keep the default DriveLetter.
                                using ManagementObjectCollection logicalDisks = item.GetRelated("Win32_LogicalDisk");
                                foreach (ManagementBaseObject logicalItem in logicalDisks)
                                {
                                    driveInfo.DriveLetter = logicalItem["Name"].ToString();
                                    break;
                                }
                                driveList.Add(driveInfo);
                            }
                        }
                    }
                }
                catch
                {

                }
            }

            TimeSpan duration = DateTime.Now.Subtract(time);
            Logger.Verbose("TCController::GetWmiAvailableFixedDisks() - scan took {0} milliseconds", (long)duration.TotalMilliseconds);

            return driveList;
        }

        private static void OutputWmiObject(string name, ManagementBaseObject managementObject)
        {
            Console.WriteLine("----- {0} -----", name);
            foreach (PropertyData property in managementObject.Properties)
            {
                Console.WriteLine("   {0} == {1}", property.Name, property.Value);
            }
        }

        /// <summary>
        /// Builds the kernel device path. For example, disk 1 with WMI index 2 gives
        /// \\Device\\Harddisk1\\Partition3.
        /// </summary>
        private static string GetDriveName(object driveIndex, object partitionIndex)
        {
            int partNumber = Convert.ToInt32(partitionIndex, CultureInfo.InvariantCulture) + 1;

            return string.Format(CultureInfo.InvariantCulture, @"\Device\Harddisk{0}\Partition{1}", driveIndex, partNumber);
        }
        #endregion
        #endregion

        /// <summary>
        /// Retrieves a list of currently mounted TrueCrypt drives as AvailableDrive
        /// instances, each loaded with a .NET DriveInfo object for its drive letter.
        /// </summary>
        /// <returns>A List of AvailableDrive instances, loaded with current data for mounted drives.</returns>
        #region GetDataViewDrives
        public List<AvailableDrive> GetDataViewDrives()
        {
            // A DriveInfo is attached for each mounted letter. DriveInfo rejects an invalid or
            // empty letter, and that would throw out of this method.
            List<AvailableDrive> list = Processor.GetMountedDisks();
            foreach (AvailableDrive drive in list)
            {
                drive.DriveInfo = new DriveInfo(drive.DriveLetter);
            }

            return list;
        }
        #endregion

        /// <summary>
        /// Retrieves a list of currently mounted TrueCrypt drives and their mounted volumes
        /// as AvailableDrive instances.
        /// </summary>
        /// <returns>A List of AvailableDrive instances, loaded with current data for mounted drives.</returns>
        #region GetMountedDrives
        public List<AvailableDrive> GetMountedDrives()
        {
            List<AvailableDrive> list = Processor.GetMountedDisks();
            return list;
        }
        #endregion

    }
}
