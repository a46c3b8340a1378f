/*
 * Offers static helpers to create, mount and dismount a vault file, and to pack a set of files
 * into a new vault called a bucket. CreateVault builds fixed options (full format, AES-256 with
 * RIPEMD-160, and by default a label taken from the file name) and hands them to
 * EncryptionProcesses. Mounting and dismounting are forwarded to EncryptionProcesses as well.
 * CreateBucket chains these steps: it sizes a vault from the files, creates it, mounts it on the
 * first free letter and copies the files in, then dismounts it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using MeltaZo.CESecure.EncryptoData;
using MeltaZo.GarteTra;
using MeltaZo.EncryptoApi;
using System.Windows.Forms;
using System.Reflection;

using Logger = MeltaZo.GarteTra.Logger;

namespace MeltaZo.CESecure.EncryptoController
{
    public static class VaultController
    {
        const UInt64 BytesPerMb = 1024*1024;
        const UInt64 BytesPerKb = 1024;

        public static Boolean CreateVault(String password, String vaultFileName, Int64 vaultSize)
        {
            // Defaults the label to the file name without its extension, e.g. "work" for
            // D:\work.ces, and the format to Encrypto.
            return CreateVault(password, vaultFileName, vaultSize, Path.GetFileNameWithoutExtension(vaultFileName), DriveFormat.Encrypto);
        }

        public static Boolean CreateVault(String password, String vaultFileName, Int64 vaultSize, String vaultLabel, DriveFormat driveFormat)
        {
            // The requested format is mapped through General.License.GetDriveFormat before use.
            FormatOptions formatOptions = new FormatOptions
                                              {
                                                  Format = General.License.GetDriveFormat(driveFormat),
                                                  QuickFormat = false,
                                                  VolumeLabel = vaultLabel
                                              };

            CryptoOptions cryptoOptions = new CryptoOptions
                                              {
                                                  Encryption = EncryptionAlgorithm.Aes256,
                                                  Hash = HashAlgorithm.Ripemd160
                                              };

            Logger.Verbose("VaultController.CreateVault: File={0}, Size={1}", vaultFileName, vaultSize);

            // Failure is reported as false with an error log line.
            if (!EncryptionProcesses.AutoEncryptVault(vaultFileName, vaultSize, formatOptions, cryptoOptions, password))
            {
                Logger.Error("VaultController.CreateVault failed");
                return false;
            }

            Logger.Verbose("VaultController.CreateVault Succeeded");
            return true;
        }

        public static String MountVault(String password, String vaultFileName)
        {
            // The free letter is chosen before the mount runs. On failure null is returned instead
            // of the letter.
            String driveLetter = DriveUtilities.FirstAvailableDriveLetter;
            if (!MountVault(password, vaultFileName, driveLetter))
            {
                return null;
            }
            return driveLetter;
        }

        public static Boolean MountVault(String password, String vaultFileName, String driveLetter)
        {
            return EncryptionProcesses.AutoMountVault(vaultFileName, driveLetter, password);
        }

        public static Boolean DismountVault(String driveLetter)
        {
            return EncryptionProcesses.AutoDismountDrive(driveLetter, true);
        }

        /// <summary>
        /// Returns the full path of the new vault. It returns null when no bytes are found, or when
        /// creation or mounting fails. A copy that fails surfaces as an exception after the vault
        /// has been dismounted.
        /// </summary>
        public static String CreateBucket(String password, String bucketName, String targetDirectory, params String[] fileNames)
        {
            Int64 totalLength = 0;
            List<String> existingFiles = new List<String>();
            foreach (String fileName in fileNames)
            {
                FileInfo info = new FileInfo(fileName);
                if (!info.Exists)
                {
                    Logger.Error("Supplied file doesn't exist: {0}", fileName);
                    // Missing files add no size here and are not copied later.
                    continue;
                }
                totalLength += info.Length;
                existingFiles.Add(fileName);
            }
            // Zero-length files count as existing but add nothing to the total, so a set made only
            // of empty or missing files produces no vault.
            if (totalLength == 0)
            {
                Logger.Info("No files or no bytes");
                return null;
            }
            // Sizes are in bytes. A total under 102400 is raised to that minimum, and larger
            // totals get 10% headroom; for example, 1,000,000 bytes becomes a 1,100,000-byte
            // vault.
            const Int32 minSize = 102400;
            if (totalLength < minSize)
            {
                Logger.Info("Required size ({0}) too small.  Using minimum ({1})", totalLength, minSize);
                totalLength = minSize;
            }
            else
            {
                totalLength = (Int64) (totalLength * 1.1);
            }
            // Four arguments with a String result select the private overload below, which builds
            // the path and appends ".ces".
            String vaultName = VaultController.CreateVault(password, bucketName, targetDirectory, totalLength);
            if (vaultName == null)
            {
                Logger.Error("Error creating vault: Name={0}; Dir=({1}); Size={2}", bucketName, targetDirectory, totalLength);
                return null;
            }

            String driveLetter = null;
            try
            {
                // driveLetter stays null if mounting fails or throws, so the finally block
                // dismounts only a vault that was actually mounted.
                driveLetter = MountVault(password, vaultName);

                if (driveLetter == null)
                {
                    try
                    {
                        Logger.Error("Deleting vault after failed mount.");
                        // A vault that cannot be mounted is deleted so no empty container is left
                        // behind. An IOException during deletion is logged, and the method still
                        // returns null.
                        File.Delete(vaultName);
                    }
                    catch (IOException ex)
                    {
                        Logger.Error(ex);
                    }
                    return null;
                }

                String driveLetterDir = driveLetter + ":" + Path.DirectorySeparatorChar;
                Logger.Verbose("Copying files into bucket: {0}", driveLetterDir);

                foreach (String fileName in existingFiles)
                {
                    // Files land in the vault's root under their own names. File.Copy does not
                    // overwrite, so if two sources share a file name the second copy throws; the
                    // finally block still dismounts.
                    String newFile = Path.Combine(driveLetterDir, Path.GetFileName(fileName));
                    Logger.Verbose("Copying file: {0}", fileName);
                    File.Copy(fileName, newFile);
                }
            }
            finally
            {
                if (driveLetter != null)
                {
                    Logger.Verbose("Dismounting Vault: {0}", driveLetter);
                    // Runs after the copies whether they succeeded or threw, and its result is
                    // ignored.
                    VaultController.DismountVault(driveLetter);
                }
            }

            return vaultName;
        }

        /// <summary>
        /// Builds &lt;targetDirectory&gt;\&lt;vaultName&gt;.ces; for example, "backup" in D:\out
        /// gives D:\out\backup.ces. The vault is then created with the default label, which is the
        /// file name without ".ces".
        /// </summary>
        private static String CreateVault(String password, String vaultName, String targetDirectory, Int64 vaultSize)
        {
            String targetVault = Path.Combine(targetDirectory, vaultName);
            targetVault += ".ces";

            // A null or empty password stops here with a console message and a null result, before
            // any vault file is created.
            if (string.IsNullOrEmpty(password))
            {
                Console.WriteLine("Pass Phrase is missing");
                return null;
            }

            if (vaultName == null)
            {
                Console.WriteLine("Invalid/Missing Vault specified for format Vault file");
                return null;
            }

            // This three-argument call selects the public overload, which picks the Encrypto
            // format and the default label.
            Boolean ret = VaultController.CreateVault(password, targetVault, vaultSize);
            if(!ret)
            {
                return null;
            }
            return targetVault;
        }
    }
}
