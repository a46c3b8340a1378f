/*
 * Drives the Windows Forms client the way a user would: it finds text boxes and check boxes by
 * control name, fills them, clicks buttons and reads the status label. It also runs the client's
 * command-line start-up and checks the pass-phrase rule checker. Through EngineFolder each test
 * gets its own engine folder, with vault paths under Dir. Forms are shown and pumped with
 * Application.DoEvents on the test thread, which relies on the one-at-a-time test order set in
 * AssemblyInfo.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CESecureClient;
using MeltaZo.CESecure.EncryptoController;
using Xunit;

namespace CESecure.Tests
{
    public class ClientTests : EngineFolder
    {
        /// <summary>
        /// Passing true to Controls.Find searches nested containers as well. Single throws when the
        /// name matches no control or several, and the cast throws when the control is of another
        /// type, so a renamed or retyped control fails the test at once.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Every field is written on each call, so nothing typed for an earlier click carries into
        /// the next one; the unlock calls pass an empty confirmation. PerformClick runs the handler
        /// on this thread before the label is read.
        /// </summary>
        static string Click(Form form, string button, string path, string pass, string confirm, bool six = false)
        {
            Find<TextBox>(form, "txtPath").Text = path;
            Find<TextBox>(form, "txtPassPhrase").Text = pass;
            Find<TextBox>(form, "txtConfirm").Text = confirm;
            Find<TextBox>(form, "txtVolumeName").Text = "Mine";
            Find<CheckBox>(form, "chkSixMinimum").Checked = six;
            Find<Button>(form, button).PerformClick();
            return Find<Label>(form, "lblStatus").Text;
        }

        /// <summary>
        /// Show followed by one DoEvents lets the form handle its pending start-up messages before
        /// the test looks at it. The caller owns the form and disposes it.
        /// </summary>
        static Form1 Window(params string[] args)
        {
            var form = new Form1(args);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void CreateMakesAVaultThatUnlocksWithItsPassPhrase()
        {
            string vault = Path.Combine(Dir, "mine.ces");
            using (var form = Window())
            {
                Assert.Equal("PassPhrases do not Match!", Click(form, "btnCreate", vault, "Secret123", "Secret124"));
                Assert.Equal("PassPhrase less than 6 characters", Click(form, "btnCreate", vault, "abc12", "abc12", true));
                // Neither failed check at 683 and 684 may leave a vault file behind.
                Assert.False(File.Exists(vault));
                Assert.Equal("passed", Click(form, "btnCreate", vault, "Secret123", "Secret123"));
                // 146,800,640 = 140 × 1,048,576, so a vault made from the form, which is given no
                // size, is expected to be 140 MiB.
                Assert.Equal(146800640, new FileInfo(vault).Length);

                Assert.Equal(" Invalid Password ", Click(form, "btnUnlock", vault, "Wrong1234", ""));
                Assert.Equal(" Vault Unlocked as Drive : W", Click(form, "btnUnlock", vault, "Secret123", ""));
                // Unlocking the same vault again at W gives the letter error rather than an
                // already-mounted one, as Processor.MountFile tests the letter before the drive
                // name in the same loop.
                Assert.Equal("Error with that drive letter", Click(form, "btnUnlock", vault, "Secret123", ""));
                // Only the prefix is checked.
                Assert.StartsWith("Error: Vault not Found", Click(form, "btnUnlock", Path.Combine(Dir, "none.ces"), "Secret123", ""));
            }
        }

        [Fact]
        public void CreatingAVaultInAMissingFolderFails()
        {
            string vault = Path.Combine(Dir, "missing", "mine.ces");
            // 1 << 20 is 1,048,576 bytes. A parent folder that doesn't exist must fail both
            // creation paths.
            Assert.False(VaultController.CreateVault("Secret123", vault, 1 << 20));
            Assert.Equal("fail", new CreateVaultFile().FormatCE(vault, "Secret123", "Mine"));
            Assert.False(File.Exists(vault));
        }

        [Fact]
        public void QuietCommandLineWorksAndClosesTheWindow()
        {
            string vault = Path.Combine(Dir, "cli.ces");
            var form = Window("/AutoEncryptVault", "/Quiet", "/VaultFile:" + vault, "/VaultSize:1048576", "/Password:Secret123");
            Application.DoEvents();
            // With /Quiet the form is expected to have closed and disposed itself after one more
            // pass of the message loop.
            Assert.True(form.IsDisposed);
            Assert.Equal(1 << 20, new FileInfo(vault).Length);
            using (var stays = Window("/AutoMountVault", "/MountVault:" + vault, "/MountTargetDrive:Q", "/Password:Secret123"))
            {
                Application.DoEvents();
                // Without /Quiet the window stays open after mounting.
                Assert.False(stays.IsDisposed);
                Assert.Equal("Q:", General.Engine.GetMountedDrives().Single().DriveLetter);
            }
        }

        [Fact]
        public void OptionsAreWrittenAndLockOnIdleDismounts()
        {
            string vault = NewVault("idle.ces", "Secret123");
            using (var form = Window())
            {
                Find<CheckBox>(form, "chkReadOnly").Checked = true;
                // A read-only unlock shows the same status text as a writable one.
                Assert.Equal(" Vault Unlocked as Drive : W", Click(form, "btnUnlock", vault, "Secret123", ""));
                Find<CheckBox>(form, "chkReadOnly").Checked = false;
                Find<NumericUpDown>(form, "numIdleTimeOut").Value = 1;
                Find<CheckBox>(form, "chkLockOnIdle").Checked = true;
                // VaultOptions is expected to follow the controls as soon as they change, with no
                // separate save step.
                Assert.True(VaultOptions.LockOnIdle);
                Assert.Equal(1, VaultOptions.IdleTimeOut);
                var clock = Stopwatch.StartNew();
                // Polls for up to 15 seconds, pumping messages every 50 ms so that anything the
                // form runs on its message loop can fire; a 1-second idle limit should dismount
                // well within that.
                while (General.Engine.GetMountedDrives().Count > 0 && clock.ElapsedMilliseconds < 15000)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Empty(General.Engine.GetMountedDrives());
                // VaultOptions is read through static members, so these controls are put back to
                // off and 20 to keep later tests from inheriting the values.
                Find<CheckBox>(form, "chkLockOnIdle").Checked = false;
                Find<NumericUpDown>(form, "numIdleTimeOut").Value = 20;
                Assert.False(VaultOptions.OpenAsReadOnly);
            }
        }

        /// <summary>
        /// The two null cases show that a missing entry is reported before any length or character
        /// check. With six set, "abcdef" passes while "ABC123" is refused and named in lower case.
        /// Without six, seven characters are too few, and eight lower-case letters fail the mix
        /// check. "abcdefg!:" passes but "abcdefg! " fails, so a space does not count where '!' and
        /// ':' do. "abcdefgh1é" fails where "abcdefgh1!" passes.
        /// </summary>
        [Theory]
        [InlineData(null, "x", false, "Both PasePhrase entries are needed")]
        [InlineData("x", null, false, "Both PasePhrase entries are needed")]
        [InlineData("ABC123", "ABC123", true, "abc123 is not a permissable PassPhrase")]
        [InlineData("abcdef", "abcdef", true, "pass")]
        [InlineData("abcdefg", "abcdefg", false, "PassPhrase less than 8 characters")]
        [InlineData("abcdefgh", "abcdefgh", false, "The PassPhrase have the incorrect mix of characters")]
        [InlineData("abcdefG1", "abcdefG1", false, "pass")]
        [InlineData("abcdefgh1!", "abcdefgh1!", false, "pass")]
        [InlineData("abcdefgh1:", "abcdefgh1:", false, "pass")]
        [InlineData("abcdefgh1[", "abcdefgh1[", false, "pass")]
        [InlineData("abcdefgh1~", "abcdefgh1~", false, "pass")]
        [InlineData("abcdefg!:", "abcdefg!:", false, "pass")]
        [InlineData("abcdefg! ", "abcdefg! ", false, "The PassPhrase have the incorrect mix of characters")]
        [InlineData("abcdefgh1\u00e9", "abcdefgh1\u00e9", false, "The PassPhrase have the incorrect mix of characters")]
        public void CheckPasswordsRules(string pass, string confirm, bool six, string expected)
        {
            Assert.Equal(expected, new CheckPasswords().Check(pass, confirm, six));
        }
    }
}
