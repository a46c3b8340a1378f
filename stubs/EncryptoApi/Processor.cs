/*
 * STAND-IN for the native encryption engine (the driver and its wrapper), which can't be had.
 * It encrypts nothing and no drive appears on the system. A volume is a plain file whose first
 * block holds a salted SHA-256 hash of each credential's final password; a mount is only a line
 * in a state file, so that a later run of the program sees it. Devices are backing files named
 * Harddisk<N>_Partition<M>_<letter>.dev in the devices folder.
 * The environment variable CESECURE_ENGINE_DIR names the folder that holds the state file and
 * the devices folder; without it the folder is CESecureEngine under the user's temp folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using MeltaZo.CESecure.EncryptoData;

namespace MeltaZo.EncryptoApi
{
    public static class Processor
    {
        const string Magic = "CESECURE-STANDIN";
        const int HeaderSize = 512;
        const int MaxSteps = 20;
        static readonly Regex DeviceFile = new Regex(@"^Harddisk(\d+)_Partition(\d+)_([A-Za-z])\.dev$", RegexOptions.IgnoreCase);
        static readonly Regex DeviceName = new Regex(@"^\\Device\\Harddisk(\d+)\\Partition(\d+)$", RegexOptions.IgnoreCase);

        static string Root
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("CESECURE_ENGINE_DIR");
                if (String.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Path.GetTempPath(), "CESecureEngine");
                }
                Directory.CreateDirectory(Path.Combine(dir, "devices"));
                return dir;
            }
        }

        static string StateFile { get { return Path.Combine(Root, "mounts.txt"); } }

        public static int Initialize(bool useDriverCopy)
        {
            return Directory.Exists(Root) ? 0 : 4;
        }

        #region Volumes

        public static FormatResult FormatVaultManaged(Vault vault, FormatOptions formatOptions, CryptoOptions cryptoOptions,
            CredentialFormatOptions credentialOptions, EncryptoStatusCallback progress)
        {
            FormatResult result = Format(vault.Path, vault.Size, credentialOptions, progress);
            if (result == FormatResult.Error)
            {
                File.Delete(vault.Path);
            }
            return result;
        }

        public static FormatResult FormatDeviceManaged(AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions,
            CredentialFormatOptions credentialOptions, EncryptoStatusCallback progress)
        {
            string file = DeviceBackingFile(drive.DriveName);
            if (file == null)
            {
                return FormatResult.DriveNotFound;
            }
            return Format(file, new FileInfo(file).Length, credentialOptions, progress);
        }

        static FormatResult Format(string file, long size, CredentialFormatOptions credentialOptions, EncryptoStatusCallback progress)
        {
            if (size < HeaderSize)
            {
                return FormatResult.VolumeSizeWrong;
            }
            if (credentialOptions == null || credentialOptions.Credentials.Count == 0)
            {
                return FormatResult.PasswordWrong;
            }
            try
            {
                using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    long step = (size + MaxSteps - 1) / MaxSteps;
                    for (long done = Math.Min(size, step); ; done = Math.Min(size, done + step))
                    {
                        stream.SetLength(done);
                        if (progress != null && progress(done, size) == EncryptoStatusResponse.Cancel)
                        {
                            stream.SetLength(size);
                            return FormatResult.Error;
                        }
                        if (done == size) break;
                    }
                }
                List<string> entries = new List<string>();
                foreach (Credential credential in credentialOptions.Credentials)
                {
                    entries.Add(HashEntry(credential.FinalPassword.Value));
                }
                WriteHeader(file, entries);
                return FormatResult.Success;
            }
            catch (IOException)
            {
                return FormatResult.FileOpenFailed;
            }
            catch (UnauthorizedAccessException)
            {
                return FormatResult.FileOpenFailed;
            }
        }

        static string HashEntry(string password)
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return Hex(salt) + " " + Hash(salt, password);
        }

        static string Hash(byte[] salt, string password)
        {
            byte[] text = Encoding.UTF8.GetBytes(password ?? String.Empty);
            byte[] data = new byte[salt.Length + text.Length];
            salt.CopyTo(data, 0);
            text.CopyTo(data, salt.Length);
            using (SHA256 sha = SHA256.Create())
            {
                return Hex(sha.ComputeHash(data));
            }
        }

        static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        static byte[] Unhex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            return bytes;
        }

        /// <summary>The header's credential entries, or null for a file without a header.</summary>
        static List<string> ReadHeader(string file)
        {
            byte[] block = new byte[HeaderSize];
            try
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    if (stream.Read(block, 0, HeaderSize) < HeaderSize)
                    {
                        return null;
                    }
                }
            }
            catch (IOException)
            {
                return null;
            }
            string[] lines = Encoding.ASCII.GetString(block).TrimEnd('\0').Split('\n');
            if (lines[0] != Magic)
            {
                return null;
            }
            List<string> entries = new List<string>();
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length > 0) entries.Add(lines[i]);
            }
            return entries;
        }

        static void WriteHeader(string file, List<string> entries)
        {
            byte[] block = new byte[HeaderSize];
            Encoding.ASCII.GetBytes(Magic + "\n" + String.Join("\n", entries.ToArray()) + "\n").CopyTo(block, 0);
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Write))
            {
                stream.Write(block, 0, HeaderSize);
            }
        }

        /// <summary>The index of the header entry that the password matches, or -1.</summary>
        static int Match(List<string> entries, string password)
        {
            for (int i = 0; entries != null && i < entries.Count; i++)
            {
                string[] parts = entries[i].Split(' ');
                if (Hash(Unhex(parts[0]), password) == parts[1])
                {
                    return i;
                }
            }
            return -1;
        }

        public static bool ChangeUserPassword(string volume, string oldPassword, string newPassword)
        {
            string file = DeviceName.IsMatch(volume) ? DeviceBackingFile(volume) : volume;
            if (file == null || !File.Exists(file))
            {
                return false;
            }
            List<string> entries = ReadHeader(file);
            int index = Match(entries, oldPassword);
            if (index < 0)
            {
                return false;
            }
            entries[index] = HashEntry(newPassword);
            WriteHeader(file, entries);
            return true;
        }

        #endregion

        #region Mounts

        class Mount
        {
            public char Letter;
            public string DriveName;
            public string Backing;
            public long Ticks;

            public override string ToString()
            {
                return String.Join("|", new[] { Letter.ToString(), DriveName, Backing, Ticks.ToString(CultureInfo.InvariantCulture) });
            }
        }

        static List<Mount> ReadMounts()
        {
            List<Mount> mounts = new List<Mount>();
            if (File.Exists(StateFile))
            {
                foreach (string line in File.ReadAllLines(StateFile))
                {
                    string[] parts = line.Split('|');
                    if (parts.Length == 4)
                    {
                        mounts.Add(new Mount { Letter = parts[0][0], DriveName = parts[1], Backing = parts[2], Ticks = Int64.Parse(parts[3], CultureInfo.InvariantCulture) });
                    }
                }
            }
            return mounts;
        }

        static void WriteMounts(List<Mount> mounts)
        {
            File.WriteAllLines(StateFile, mounts.ConvertAll(m => m.ToString()).ToArray());
        }

        public static MountResult MountVault(char driveLetter, string path, Credential login, bool readOnly, bool removable, MountOptionsManaged options)
        {
            return MountFile(driveLetter, Common.VaultHeader + path, path, login, readOnly, options);
        }

        public static MountResult MountDevice(char driveLetter, AvailableDrive drive, Credential login, bool readOnly, bool removable, MountOptionsManaged options)
        {
            string file = DeviceBackingFile(drive.DriveName);
            if (file == null)
            {
                return MountResult.Failed0;
            }
            return MountFile(driveLetter, drive.DriveName, file, login, readOnly, options);
        }

        static MountResult MountFile(char driveLetter, string driveName, string file, Credential login, bool readOnly, MountOptionsManaged options)
        {
            driveLetter = char.ToUpperInvariant(driveLetter);
            List<Mount> mounts = ReadMounts();
            foreach (Mount mount in mounts)
            {
                if (mount.Letter == driveLetter)
                {
                    return MountResult.DriveLetterUnavailable;
                }
                if (String.Equals(mount.DriveName, driveName, StringComparison.OrdinalIgnoreCase))
                {
                    return MountResult.AlreadyMounted;
                }
            }
            if (!File.Exists(file))
            {
                return MountResult.Failed0;
            }
            if (Match(ReadHeader(file), login.FinalPassword.Value) < 0)
            {
                return MountResult.InvalidPassword;
            }
            mounts.Add(new Mount { Letter = driveLetter, DriveName = driveName, Backing = file, Ticks = DateTime.UtcNow.Ticks });
            WriteMounts(mounts);
            if (options != null && options.OpenExplorerWindows)
            {
                OpenVolumeExplorerWindow(driveLetter);
            }
            return readOnly || (options != null && options.ReadOnly) ? MountResult.SuccessReadOnly : MountResult.Success;
        }

        public static void OpenVolumeExplorerWindow(char driveLetter)
        {
            Console.WriteLine("Stand-in engine: would open a file explorer window on drive {0}:", driveLetter);
        }

        public static List<AvailableDrive> GetMountedDisks()
        {
            List<AvailableDrive> drives = new List<AvailableDrive>();
            foreach (Mount mount in ReadMounts())
            {
                drives.Add(new AvailableDrive { DriveLetter = mount.Letter + ":", DriveName = mount.DriveName });
            }
            return drives;
        }

        /// <summary>Removes the mounts that match and says which; returns how many went.</summary>
        static int Dismount(Predicate<Mount> which, string why)
        {
            List<Mount> mounts = ReadMounts();
            List<Mount> gone = mounts.FindAll(which);
            foreach (Mount mount in gone)
            {
                Console.WriteLine("Stand-in engine: dismounted {0}: ({1}, {2})", mount.Letter, mount.DriveName, why);
            }
            WriteMounts(mounts.FindAll(m => !gone.Contains(m)));
            return gone.Count;
        }

        public static DismountResult DismountVolume(char driveLetter, bool force)
        {
            char letter = char.ToUpperInvariant(driveLetter);
            return Dismount(m => m.Letter == letter, "asked") > 0 ? DismountResult.Success : DismountResult.Failed;
        }

        public static void ForceDismountAll()
        {
            Dismount(m => true, "all");
        }

        public static int DismountRemovedVolumes()
        {
            return Dismount(m => !File.Exists(m.Backing), "backing file gone");
        }

        /// <summary>Dismounts the volumes mounted longer than the given number of seconds.</summary>
        public static int DismountIdleVolumes(int maxIdleSeconds)
        {
            long limit = DateTime.UtcNow.Ticks - TimeSpan.FromSeconds(maxIdleSeconds).Ticks;
            return Dismount(m => m.Ticks < limit, "idle");
        }

        #endregion

        #region Devices

        static string DeviceBackingFile(string driveName)
        {
            Match name = DeviceName.Match(driveName ?? String.Empty);
            if (!name.Success)
            {
                return null;
            }
            return FindDevice(Number(name, 1), Number(name, 2));
        }

        static string DevicesFolder { get { return Path.Combine(Root, "devices"); } }

        /// <summary>The backing files whose names hold a disk, a partition and a letter.</summary>
        static IEnumerable<Match> DeviceFiles()
        {
            foreach (string file in Directory.GetFiles(DevicesFolder))
            {
                Match match = DeviceFile.Match(Path.GetFileName(file));
                if (match.Success)
                {
                    yield return match;
                }
            }
        }

        static int Number(Match match, int group)
        {
            return Int32.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
        }

        static string FindDevice(int disk, int partition)
        {
            foreach (Match match in DeviceFiles())
            {
                if (Number(match, 1) == disk && Number(match, 2) == partition)
                {
                    return Path.Combine(DevicesFolder, match.Value);
                }
            }
            return null;
        }

        static PartitionType PartitionTypeOf(string file)
        {
            return ReadHeader(file) != null ? PartitionType.CESecure : PartitionType.Unformatted;
        }

        public static List<AvailableDrive> GetAvailableFixedDisks()
        {
            List<AvailableDrive> drives = new List<AvailableDrive>();
            foreach (Match match in DeviceFiles())
            {
                string file = Path.Combine(DevicesFolder, match.Value);
                drives.Add(new AvailableDrive
                {
                    DriveName = String.Format(CultureInfo.InvariantCulture, @"\Device\Harddisk{0}\Partition{1}", Number(match, 1), Number(match, 2)),
                    DriveNumber = Number(match, 1),
                    RootDrive = Number(match, 2) == 1,
                    DeviceSize = new FileInfo(file).Length,
                    DriveLetter = match.Groups[3].Value.ToUpperInvariant() + ":",
                    PartitionType = PartitionTypeOf(file)
                });
            }
            return drives;
        }

        public static PartitionType GetPartitionType(int disk, int partition)
        {
            string file = FindDevice(disk, partition);
            return file == null ? PartitionType.Unknown : PartitionTypeOf(file);
        }

        #endregion
    }
}
