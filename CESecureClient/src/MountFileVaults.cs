/*
 * Unlocks an existing vault file as a drive and reports the outcome as a display string. FileMount
 * sizes a Vault from the file on disk and builds mount options from the static VaultOptions
 * settings. It picks a letter with NextAvailableDrive, dismounts idle volumes, then hands
 * everything to the engine and maps its MountResult to a message. Failures come back as messages,
 * never as exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using MeltaZo.CESecure.EncryptoController;
using MeltaZo.CESecure.EncryptoData;
using MeltaZo.EncryptoApi;
using EncryptoController = MeltaZo.CESecure.EncryptoController;

namespace CESecureClient
{
    class MountFileVaults
    {
        public string FileMount(string fPath, string fPassPhrase) {
            string statusStr = string.Empty;
            Vault vault = new Vault();
            string driveLetter = string.Empty;
            long fSize = 0;

            try {
                
                // Reading Length throws when the file is missing or unreadable, which ends the
                // call with the "Error: Vault not Found" message; otherwise the file length
                // becomes the vault size.
                FileInfo vaultFile = new FileInfo(fPath);
                fSize = vaultFile.Length;
            } catch (Exception ex) {
                return "Error: Vault not Found : " + ex.Message;
            }

            try
            {
                vault.Path = fPath;
                vault.Size = fSize;

            }
            catch (Exception ex)
            {
                return "Error System : " + ex.Message;
            }
             // Set the mount options : Drive Letter must not be in use
             statusStr = null;
            MountOptionsManaged mountOptions = new MountOptionsManaged();
            // The same letter goes into the options and is the first MountVault argument, so both
            // agree; it is "W" whenever the network-drive query fails.
            driveLetter = NextAvailableDrive();
            mountOptions.DriveLetter = driveLetter;
            mountOptions.OpenExplorerWindows = VaultOptions.LaunchFileExplorer;
            mountOptions.ReadOnly = VaultOptions.OpenAsReadOnly;
            mountOptions.Removable = VaultOptions.OpenAsRemovable;
            mountOptions.VolumeName = "Encrypted";

             // dismount any idle volumes
            Processor.DismountIdleVolumes(VaultOptions.IdleTimeOut);

            // Mount it and hve it the drive letter and vault obects and options
            MountData mountData = new MountData();
            // Volumes idle longer than VaultOptions.IdleTimeOut have just been dismounted; the
            // passphrase is wrapped in a SingleCredential for the engine.
            mountData.MountCredential = new SingleCredential(fPassPhrase);
            mountData.MountOptions.VolumeName = "Encrypted";

            
             // mount the vault object.
            try
            {
                MountResult result = EncryptoController.General.Engine.MountVault(driveLetter, vault, mountOptions, mountData.MountCredential);              
                // Both success codes return the drive message at once. Credential problems,
                // including BadAlgorithmId and KeyInitializationPending, read as an invalid
                // password, and anything unlisted gives the generic mount failure.
                switch (result)
                {
                    case MountResult.Success:
                    case MountResult.SuccessReadOnly:
                         return " Vault Unlocked as Drive : " + driveLetter;
                    case MountResult.IllegalAbort:
                        statusStr = "Error System : Illegal Abort";
                        break;
                    case MountResult.CreateMountPointFailed:
                    case MountResult.DriveLetterUnavailable:
                        statusStr = "Error with that drive letter";
                        break;
                    case MountResult.BadAlgorithmId:
                    case MountResult.KeyInitializationPending:
                    case MountResult.InvalidPassword:
                    case MountResult.InvalidCredential:
                        statusStr = " Invalid Password ";
                        break;
                    case MountResult.AlreadyMounted:
                        statusStr = "This Vault is already mounted";
                        break;
                    case MountResult.AllocationFailed:
                    case MountResult.AllocationTimeOut:
                    default:
                        {
                            statusStr = "Failure Mounting Drive";
                            break;
                        }
                }

                return statusStr;
            }
            catch (ArgumentOutOfRangeException ax)
            {
                return "System Error : " + ax.Message;
            }
            catch (Exception ex)
            {
                return "System Error : " + ex.Message;
            }
        }

        private string NextAvailableDrive() {
            int letter = 72;
            List<string> usedDrives = new List<string>();
            string returnDriveLetter = "W";
            usedDrives.AddRange(Directory.GetLogicalDrives());
            try
            {
                using ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkConnection");
                using ManagementObjectCollection connections = searcher.Get();
                foreach (ManagementObject drive in connections)
                {
                    // A LocalName such as "Z:" is cut to its first character; a connection with no
                    // mapped letter has an empty one and adds nothing. The list is re-sorted only
                    // when a network connection exists; otherwise entries keep the order
                    // GetLogicalDrives gives.
                    string localName = Convert.ToString(drive["LocalName"]);
                    if (localName.Length > 0)
                        usedDrives.Add(localName.Remove(1));
                    usedDrives.Sort();
                }
            }
            catch
            {
            return returnDriveLetter; }    
            foreach (string drive in usedDrives) {
                if (drive.Contains(Convert.ToString(Convert.ToChar(letter)))) {
                    letter += 1;
                }
            }

            // Found the first available drive letter!!
            returnDriveLetter = Convert.ToString(Convert.ToChar(letter));
            return returnDriveLetter;
        }
    }
}
