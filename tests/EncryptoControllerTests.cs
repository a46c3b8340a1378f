/*
 * Exercises the encryption engine through its controller layer. It covers creating, formatting,
 * mounting, dismounting and re-keying vaults and devices, the command line and its argument
 * parser, and the registry-backed vault list. EngineFolder gives each test a fresh temporary
 * folder and points CESECURE_ENGINE_DIR into it before the test body runs, so the mounts file and
 * devices folder that Processor keeps there start empty. Mounts are stored in that folder and not
 * in memory, so later steps in a test see what earlier steps mounted and must dismount first or
 * pick other letters. Waits on callbacks time out after 10 seconds, so a callback that never comes
 * fails the test instead of hanging it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MeltaZo.CESecure.EncryptoController;
using MeltaZo.CESecure.EncryptoData;
using Microsoft.Win32;
using Xunit;

namespace CESecure.Tests
{
    /// <summary>Gives each test an engine folder of its own.</summary>
    public abstract class EngineFolder : IDisposable
    {
        /// <summary>
        /// A Guid in "N" form, 32 hex digits without dashes, makes the folder name unique. xUnit
        /// builds a new instance of the test class for each test, so each test gets its own Dir.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "cesecure-test-" + Guid.NewGuid().ToString("N"));

        protected EngineFolder()
        {
            Directory.CreateDirectory(Dir);
            // The variable is process-wide. Processor.Root reads it on every access, so the engine
            // moves to the new folder as soon as this line runs. Tests running at once would
            // overwrite each other's value, which AssemblyInfo rules out by disabling parallel
            // runs.
            Environment.SetEnvironmentVariable("CESECURE_ENGINE_DIR", Path.Combine(Dir, "engine"));
        }

        public void Dispose()
        {
            // The recursive delete removes the vaults, the engine's mounts.txt and any device
            // files. The variable stays set until the next test's constructor replaces it.
            Directory.Delete(Dir, true);
        }

        protected string NewVault(string name, string pass)
        {
            string path = Path.Combine(Dir, name);
            // The assert sits inside the helper, so a failed create stops the calling test at its
            // setup line, before later asserts run against a missing file.
            Assert.True(VaultController.CreateVault(pass, path, 1 << 20));
            return path;
        }

        /// <summary>
        /// The letter is a string such as "X". The result is returned unchecked, so tests can
        /// assert any MountResult.
        /// </summary>
        protected static MountResult Mount(string letter, string path, string pass, bool readOnly = false)
        {
            return General.Engine.MountVault(letter, new Vault(path, -1), new MountOptionsManaged { ReadOnly = readOnly }, new SingleCredential(pass));
        }

        protected static string[] Mounted()
        {
            // Letters come back with a colon, as "X:". Processor.GetMountedDisks lists them in the
            // order they were added to mounts.txt, and tests compare whole arrays, so that order
            // matters.
            return General.Engine.GetMountedDrives().Select(d => d.DriveLetter).ToArray();
        }
    }

    public class EncryptoControllerTests : EngineFolder
    {
        [Fact]
        public void CreateMountAndDismountAVault()
        {
            string vault = NewVault("a.ces", "secret1");
            Assert.Equal(1 << 20, new FileInfo(vault).Length);
            Assert.Equal(MountResult.InvalidPassword, Mount("X", vault, "wrong12"));
            // A lower-case "x" is given here and found as "X:" at 828, because Processor
            // upper-cases the letter.
            Assert.True(VaultController.MountVault("secret1", vault, "x"));
            // Y is free, so the refusal comes from the same vault already being mounted at X.
            Assert.Equal(MountResult.AlreadyMounted, Mount("Y", vault, "secret1"));
            string other = NewVault("b.ces", "secret2");
            // X is held by the first vault, so a different vault is refused that letter.
            Assert.Equal(MountResult.DriveLetterUnavailable, Mount("X", other, "secret2"));
            Assert.Equal(MountResult.SuccessReadOnly, Mount("Y", other, "secret2", true));
            var drive = General.Engine.GetMountedDrives().Single(d => d.DriveLetter == "X:");
            // Vaults are mounted under "\??\" followed by their full path, whereas a device keeps
            // its \Device\ name.
            Assert.Equal(@"\??\" + vault, drive.DriveName);
            Assert.True(VaultController.DismountVault("x"));
            // The second dismount finds no mount at X and returns false.
            Assert.False(VaultController.DismountVault("x"));
            Assert.Equal(new[] { "Y:" }, Mounted());

            File.WriteAllBytes(Path.Combine(Dir, "plain.bin"), new byte[4096]);
            // A 4096-byte file without a header gives InvalidPassword rather than a general
            // failure. Processor.ReadHeader returns null when the first 512 bytes lack the magic
            // line, and Match on null returns -1.
            Assert.Equal(MountResult.InvalidPassword, Mount("Z", Path.Combine(Dir, "plain.bin"), "secret1"));
        }

        [Fact]
        public void AsyncMountFormatAndPasswordChangeCallBack()
        {
            string vault = NewVault("a.ces", "secret1");
            // One AutoResetEvent serves every wait in this test. Each WaitOne consumes one Set, so
            // each wait pairs with the callback of the call just before it, and stages[0] and
            // stages[1] follow the call order.
            var done = new AutoResetEvent(false);
            // The value starts as Unknown, so Success at 847 can only have come from the callback.
            MountResult mounted = MountResult.Unknown;
            General.Engine.MountVaultAsync("X", new Vault(vault, -1), new MountOptionsManaged(), new SingleCredential("secret1"),
                (s, e) => { mounted = e.Result; done.Set(); });
            Assert.True(done.WaitOne(10000));
            Assert.Equal(MountResult.Success, mounted);

            bool changed = false;
            General.Engine.ChangeVaultPasswordAsync(new Vault(vault, -1), new SingleCredential("secret1"), new SingleCredential("secret2"),
                (s, e) => { changed = e.Result; done.Set(); });
            Assert.True(done.WaitOne(10000));
            Assert.True(changed);

            var bucket = new EncryptoVault { Path = Path.Combine(Dir, "c.ces"), Size = 1 << 20 };
            bucket.Credentials.AddCredential(new SingleCredential("secret3"));
            var stages = new List<FormatDeviceStageChangeEventArgs>();
            bucket.ExecuteFormatAsync((s, e) => { stages.Add(e); done.Set(); }, null);
            Assert.True(done.WaitOne(10000));
            // This run formats the same path as the first one, and its progress answers Cancel at
            // the first report. The Error stage and the File.Exists check at 865 therefore show
            // that the cancelled run removed the file the first run had made.
            bucket.ExecuteFormatAsync((s, e) => { stages.Add(e); done.Set(); }, (current, max) => EncryptoStatusResponse.Cancel);
            Assert.True(done.WaitOne(10000));
            Assert.Equal(FormatStage.Completed, stages[0].Stage);
            Assert.Equal(FormatResult.Success, stages[0].Result);
            Assert.Equal(FormatStage.Error, stages[1].Stage);
            Assert.False(File.Exists(bucket.Path));
        }

        [Fact]
        public void FormatReportsProgressToMaxAndStopsOnCancel()
        {
            // 3 << 20 is 3,145,728 bytes.
            var bucket = new EncryptoVault { Path = Path.Combine(Dir, "a.ces"), Size = 3 << 20 };
            bucket.Credentials.AddCredential(new SingleCredential("secret1"));
            Assert.True(bucket.Validate());
            var steps = new List<long>();
            // Processor.Format reports in steps of ceil(3,145,728 / 20) = 157,287 bytes. That
            // gives 20 reports, the last clamped to the full size, which both the range check and
            // the Last check accept.
            Assert.Equal(FormatResult.Success, bucket.ExecuteFormat((current, max) => { steps.Add(current); return EncryptoStatusResponse.Continue; }));
            Assert.InRange(steps.Count, 2, 100);
            Assert.Equal(3 << 20, steps.Last());
            Assert.Equal(MountResult.Success, Mount("X", bucket.Path, "secret1"));

            bucket.Path = Path.Combine(Dir, "b.ces");
            int calls = 0;
            // Cancel comes at the second report. A count of exactly 2 shows that no report follows
            // a cancel, and the file is removed afterwards.
            Assert.Equal(FormatResult.Error, bucket.ExecuteFormat((current, max) => ++calls == 2 ? EncryptoStatusResponse.Cancel : EncryptoStatusResponse.Continue));
            Assert.Equal(2, calls);
            Assert.False(File.Exists(bucket.Path));

            bucket.Size = 0;
            // A size of 0 is under the 512-byte header that Processor.Format needs, so
            // VolumeSizeWrong comes before any file is touched; a null progress callback is
            // accepted.
            Assert.Equal(FormatResult.VolumeSizeWrong, bucket.ExecuteFormat(null));
            // The size is restored so that the missing folder, and not the size, is what fails:
            // Processor maps the IOException from creating a file there to FileOpenFailed.
            bucket.Size = 1 << 20;
            bucket.Path = Path.Combine(Dir, "missing", "c.ces");
            Assert.Equal(FormatResult.FileOpenFailed, bucket.ExecuteFormat(null));
        }

        [Fact]
        public void ValidateNeedsGoodCredentials()
        {
            var bucket = new EncryptoVault();
            Assert.False(bucket.Validate());
            bucket.Credentials.AddCredential(new SingleCredential("secret1"));
            Assert.True(bucket.Validate());
            bucket.Credentials.AddCredential(new SingleCredential("short"));
            // The seven-character "secret1" alone is valid. Adding the five-character "short"
            // makes the vault invalid, so every credential is checked and not just the first.
            Assert.False(bucket.Validate());
            Assert.Equal(DriveFormat.None, bucket.FileSystem);
        }

        [Fact]
        public void ChangeVaultPasswordRefusesTheOldOne()
        {
            string vault = NewVault("a.ces", "secret1");
            var v = new Vault(vault, -1);
            Assert.False(General.Engine.ChangeVaultPassword(v, new SingleCredential("wrong12"), new SingleCredential("secret2")));
            Assert.True(General.Engine.ChangeVaultPassword(v, new SingleCredential("secret1"), new SingleCredential("secret2")));
            // Processor replaces the matching header entry in place, so once changed the old
            // password can no longer re-key the vault or, at 913, mount it.
            Assert.False(General.Engine.ChangeVaultPassword(v, new SingleCredential("secret1"), new SingleCredential("secret3")));
            Assert.Equal(MountResult.InvalidPassword, Mount("X", vault, "secret1"));
            Assert.Equal(MountResult.Success, Mount("X", vault, "secret2"));
        }

        [Fact]
        public void DevicesAreFoundFormattedMountedAndRekeyed()
        {
            // The folder is made here because Processor.Root creates it only on the engine's first
            // call, and the device file must exist before that.
            string devices = Path.Combine(Dir, "engine", "devices");
            Directory.CreateDirectory(devices);
            // The file holds 1 << 16 = 65,536 zero bytes, and its name gives disk 1, partition 2
            // and letter E.
            File.WriteAllBytes(Path.Combine(devices, "Harddisk1_Partition2_E.dev"), new byte[1 << 16]);
            var drive = General.Engine.GetEncryptableDrives().Single();
            Assert.Equal(@"\Device\Harddisk1\Partition2", drive.DriveName);
            Assert.Equal("E:", drive.DriveLetter);
            Assert.Equal(1, drive.DriveNumber);
            Assert.Equal(1 << 16, drive.DeviceSize);
            // Processor.GetAvailableFixedDisks sets RootDrive only for partition 1, so partition 2
            // gives false.
            Assert.False(drive.RootDrive);
            // Without the magic line in its first 512 bytes the device reads as Unformatted.
            Assert.Equal(PartitionType.Unformatted, drive.PartitionType);

            var credentials = new CredentialFormatOptions(new SingleCredential("secret1"));
            // Two credentials go into the header, and either one unlocks the device; 938 uses the
            // second.
            credentials.AddCredential(new SingleCredential("admin12"));
            Assert.Equal(FormatResult.Success, General.Engine.FormatDevice(drive, new FormatOptions(), new CryptoOptions(), credentials, null));
            Assert.Equal(PartitionType.CESecure, General.Engine.GetMountableDrives().Single().PartitionType);
            // Formatting a device keeps its length, as Processor.FormatDeviceManaged passes the
            // backing file's current size.
            Assert.Equal(1 << 16, new FileInfo(Path.Combine(devices, "Harddisk1_Partition2_E.dev")).Length);

            Assert.Equal(MountResult.InvalidPassword, General.Engine.MountDevice("F", drive, new MountOptionsManaged(), new SingleCredential("wrong12")));
            Assert.Equal(MountResult.Success, General.Engine.MountDevice("F", drive, new MountOptionsManaged(), new SingleCredential("admin12")));
            Assert.Equal(drive.DriveName, General.Engine.GetMountedDrives().Single().DriveName);
            // Re-keying works while the device is mounted. Only secret1's entry changes, so 941
            // refuses secret1 while admin12 is still valid at 945.
            Assert.True(General.Engine.ChangeDevicePassword(drive, new SingleCredential("secret1"), new SingleCredential("secret2")));
            Assert.False(General.Engine.ChangeDevicePassword(drive, new SingleCredential("secret1"), new SingleCredential("secret3")));

            var done = new AutoResetEvent(false);
            bool changed = false;
            General.Engine.ChangeDevicePasswordAsync(drive, new SingleCredential("admin12"), new SingleCredential("admin34"), (s, e) => { changed = e.Result; done.Set(); });
            Assert.True(done.WaitOne(10000));
            Assert.True(changed);
            // F is still held, so it is dismounted before the remount. Mounting with secret2 then
            // shows that the earlier change survived the async change of the other entry.
            General.Engine.DismountVolume("F", false);
            Assert.Equal(MountResult.Success, General.Engine.MountDevice("F", drive, new MountOptionsManaged(), new SingleCredential("secret2")));

            var missing = new AvailableDrive { DriveName = @"\Device\Harddisk9\Partition1" };
            // No backing file exists for Harddisk9, so FormatDevice returns DriveNotFound without
            // writing anything.
            Assert.Equal(FormatResult.DriveNotFound, General.Engine.FormatDevice(missing, new FormatOptions(), new CryptoOptions(), credentials, null));
        }

        [Fact]
        public void DismountIdleRemovedAndAll()
        {
            string a = NewVault("a.ces", "secret1"), b = NewVault("b.ces", "secret1"), c = NewVault("c.ces", "secret1");
            Mount("A", a, "secret1");
            Mount("B", b, "secret1");
            // Both vaults were mounted moments ago, well within an hour.
            Assert.Equal(0, General.Engine.DismountIdleVolumes(3600));
            // Processor measures idle time from the moment of mounting. Sleeping 1.1 seconds puts
            // A and B more than a second past theirs, while C, mounted afterwards, stays under a
            // second, so 964 removes exactly two.
            Thread.Sleep(1100);
            Mount("C", c, "secret1");
            Assert.Equal(2, General.Engine.DismountIdleVolumes(1));
            Assert.Equal(new[] { "C:" }, Mounted());

            Mount("A", a, "secret1");
            File.Delete(a);
            // With its backing file deleted only A goes; C's file still exists.
            Assert.Equal(1, General.Engine.DismountRemovedVolumes());
            Assert.Equal(new[] { "C:" }, Mounted());
            Assert.True(General.Engine.ForceDismountAll());
            Assert.Empty(Mounted());
        }

        [Fact]
        public void DismountRemovedDrivesLocksVaultsWhoseFileIsGone()
        {
            string a = NewVault("a.ces", "secret1"), b = NewVault("b.ces", "secret1");
            Mount("A", a, "secret1");
            Mount("B", b, "secret1");
            File.Delete(b);
            // Runs the same removed-file check through EncryptionProcesses.DismountRemovedDrives.
            EncryptionProcesses.DismountRemovedDrives();
            Assert.Equal(new[] { "A:" }, Mounted());
        }

        [Fact]
        public void CommandLineEncryptsMountsAndLocks()
        {
            string vault = Path.Combine(Dir, "cli.ces");
            // The switch is given in lower case and is still expected to be recognised. 1048576
            // bytes is 1 << 20.
            ProgramArguments.Parse(new[] { "/autoencryptvault", "/VaultFile:" + vault, "/VaultSize:1048576", "/Password:secret1", "/Quiet" });
            Assert.True(EncryptionProcesses.ProcessCommandLine());
            Assert.Equal(1 << 20, new FileInfo(vault).Length);

            ProgramArguments.Parse(new[] { "/AutoMountVault", "/MountVault:" + vault, "/MountTargetDrive:X", "/Password:wrong12" });
            Assert.False(EncryptionProcesses.ProcessCommandLine());
            Assert.Empty(Mounted());
            ProgramArguments.Parse(new[] { "/AutoMountVault", "/MountVault:" + vault, "/MountTargetDrive:X", "/Password:secret1", "/Quiet" });
            Assert.True(EncryptionProcesses.ProcessCommandLine());
            Assert.Equal(new[] { "X:" }, Mounted());

            ProgramArguments.Parse(new[] { "/DismountDriveLetter:x" });
            // The dismount command returns false even though the drive goes, so the test asserts
            // on Mounted and not on the return value.
            Assert.False(EncryptionProcesses.ProcessCommandLine());
            Assert.Empty(Mounted());

            // A device too small to format reports the failure instead of waiting forever.
            string devices = Path.Combine(Dir, "engine", "devices");
            // The disk 2 file has 256 bytes, below Processor's 512-byte header size, so formatting
            // it fails with VolumeSizeWrong while disk 1 succeeds.
            File.WriteAllBytes(Path.Combine(devices, "Harddisk1_Partition1_E.dev"), new byte[1 << 16]);
            File.WriteAllBytes(Path.Combine(devices, "Harddisk2_Partition1_F.dev"), new byte[256]);
            TextWriter console = Console.Out;
            var output = new StringWriter();
            // Console output is captured to read the result lines. The finally block restores it
            // even when a wait fails, so later tests write to the real console.
            Console.SetOut(output);
            try
            {
                foreach (string disk in new[] { "1", "2" })
                {
                    ProgramArguments.Parse(new[] { "/AutoEncryptDevice", "/EncryptDeviceNumber:" + disk, "/EncryptPartitionNumber:1", "/Password:secret1", "/Quiet" });
                    // Task.Run with a 10-second Wait turns a hang into a failed assert instead of
                    // a stuck test run.
                    Assert.True(System.Threading.Tasks.Task.Run(() => EncryptionProcesses.ProcessCommandLine()).Wait(10000));
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            // The output is expected to end with disk 1's result followed by disk 2's.
            Assert.EndsWith("Success." + Environment.NewLine + "Failed." + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void ParseKeepsDefaultsAndSkipsUnknownSwitches()
        {
            // The unknown "/Bogus" is skipped. "/VaultSize:many" is not a number and leaves 0.
            // "plain" has no slash, and the bare "/Password" has no value. "/Password:a:b" keeps
            // everything after the first colon, and "exfat" is matched without regard to case.
            ProgramArguments.Parse(new[] { "/Quiet", "/Bogus", "/VaultSize:many", "plain", "/Password", "/EncryptFileSystem:exfat", "/MountPartition:3", "/Password:a:b" });
            Assert.True(ProgramArguments.Quiet);
            Assert.Equal(0, ProgramArguments.VaultSize);
            Assert.Equal(DriveFormat.ExFat, ProgramArguments.EncryptFileSystem.Value);
            Assert.Equal(3, ProgramArguments.MountPartition);
            Assert.Equal("a:b", ProgramArguments.Password);
            // Parsing an empty array puts every setting back to its default. These are static
            // members, so without the reset values from an earlier Parse would carry over.
            ProgramArguments.Parse(new string[0]);
            Assert.False(ProgramArguments.Quiet);
            Assert.Null(ProgramArguments.Password);
            Assert.Equal(DriveFormat.Encrypto, ProgramArguments.EncryptFileSystem.Value);
            Assert.Equal(EncryptionAlgorithm.Aes256, ProgramArguments.EncryptEncryptionAlgorithm);
            Assert.Equal(HashAlgorithm.Ripemd160, ProgramArguments.EncryptDigestAlgorithm);

            int disk, partition;
            Assert.True(General.ParseHardDiskAndPartitionNumbers(@"\Device\Harddisk12\Partition3", out disk, out partition));
            Assert.Equal(new[] { 12, 3 }, new[] { disk, partition });
            // A vault-style path is not read as a disk and partition.
            Assert.False(General.ParseHardDiskAndPartitionNumbers(@"\??\C:\v.ces", out disk, out partition));
        }

        [Fact]
        public void VaultListRegistersFindsTrimsAndReadsBack()
        {
            // Backslash paths, as on Windows: MONO_IOMAP=all maps them, and registry key names
            // may not hold '/'.
            string dir = Dir.Replace('/', '\\');
            // The files are written with Dir's own separators but registered under the backslash
            // form held in dir.
            File.WriteAllBytes(Dir + "/a.ces", new byte[10]);
            File.WriteAllBytes(Dir + "/b.ces", new byte[20]);
            var list = new VaultListDictionary();
            var added = new List<string>();
            var removed = new List<string>();
            int changes = 0;
            list.VaultAdded += (s, e) => added.Add(e.Vault.Path);
            list.VaultRemoved += (s, e) => removed.Add(e.Vault.Path);
            list.VaultListChanged += (s, e) => changes++;

            // The size is given as -1, and FindVault at 1068 reports 10, the file's length.
            list.RegisterVault(new Vault(dir + @"\a.ces", -1));
            // This registers b with the given size 20 and letter X and also raises VaultAdded,
            // which makes two additions.
            list.MountVaultInformation(dir + @"\b.ces", 20, "X");
            Assert.Equal(2, added.Count);
            Assert.Equal(10, list.FindVault(dir + @"\a.ces").Size);
            Assert.Equal("X", list.FindVault(dir + @"\b.ces").DriveLetter);
            Assert.Null(list.FindVault(dir + @"\c.ces"));

            File.Delete(Dir + "/b.ces");
            list.SuspendEvents = true;
            // b's file is gone, so the trim drops it; while events are suspended VaultRemoved does
            // not fire.
            list.TrimDeadVaults();
            Assert.Empty(removed);
            list.SuspendEvents = false;
            Assert.Equal(3, changes);
            Assert.Null(list.FindVault(dir + @"\b.ces"));
            // b was already dropped, so this trim finds nothing, and removed stays empty until the
            // trim at 1092 takes out a.
            list.TrimDeadVaults();

            // A loaded list watches the folder and drops a deleted vault itself; waiting for it
            // keeps its trim apart from the one below.
            var reread = new VaultListDictionary();
            // A fresh load shows a with size 10 and no b, so the list stored the trim made while
            // events were suspended.
            reread.Load();
            Assert.Equal(10, reread.FindVault(dir + @"\a.ces").Size);
            Assert.Null(reread.FindVault(dir + @"\b.ces"));
            // A ManualResetEvent stays set after the first change, so the wait can't miss a change
            // that fires before it.
            var dropped = new ManualResetEvent(false);
            reread.VaultListChanged += (s, e) => dropped.Set();
            File.Delete(Dir + "/a.ces");
            Assert.True(dropped.WaitOne(10000));
            Assert.Null(reread.FindVault(dir + @"\a.ces"));
            list.TrimDeadVaults();
            Assert.Single(removed);
            // Neither vault is in a fresh load, so list's trims are stored.
            var after = new VaultListDictionary();
            after.Load();
            Assert.Null(after.FindVault(dir + @"\a.ces"));
            Assert.Null(after.FindVault(dir + @"\b.ces"));

            // A vault taken out of the history stays out after a restart, and one whose folder is
            // gone doesn't keep the vaults stored after it from loading. The first is named
            // without a folder, as Mono turns a folder's backslashes into '/', which registry key
            // names may not hold.
            string kept = "cesecure-" + Guid.NewGuid().ToString("N") + ".ces";
            // A relative name puts the file in the current directory, outside Dir, so Dispose
            // won't delete it; 1112 does.
            File.WriteAllBytes(kept, new byte[30]);
            File.WriteAllBytes(Dir + "/d.ces", new byte[40]);
            // The folder 0gone is never created. This vault is registered before the other two.
            list.RegisterVault(new Vault(dir + @"\0gone\x.ces", -1));
            list.RegisterVault(new Vault(kept, -1));
            list.RegisterVault(new Vault(dir + @"\d.ces", -1));
            list.RemoveVaultHistory(list.FindVault(kept));
            var restarted = new VaultListDictionary();
            restarted.Load();
            // The file is deleted only after restarted has loaded, so its absence at 1114 comes
            // from the removed history and not from a missing file.
            File.Delete(kept);
            // RemoveVaultHistory raised VaultRemoved on list, bringing the count to two.
            Assert.Equal(2, removed.Count);
            Assert.Null(restarted.FindVault(kept));
            // d loads with its 40 bytes even though a vault registered before it has no folder.
            Assert.Equal(40, restarted.FindVault(dir + @"\d.ces").Size);
        }
    }
}
