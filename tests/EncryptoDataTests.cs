/*
 * Checks credential validation, vault device-name parsing and vault sizing with xUnit tests.
 * Credentials are judged against the default policy and an eight-character policy, device names
 * are told apart by their prefix, and a vault's size comes from its backing file when no size is
 * given.
 */
using System;
using System.IO;
using MeltaZo.CESecure.EncryptoData;
using Xunit;

namespace CESecure.Tests
{
    public class EncryptoDataTests
    {
        static readonly PasswordPolicy Eight = new PasswordPolicy(PasswordComplexity.EightCharactersMinimumThreeClassesMinimum);

        /// <summary>
        /// Each row gives the expected result under the default and the eight-character policy; ten
        /// characters of two classes fail the stricter one, while eight characters of three classes
        /// pass it.
        /// </summary>
        [Theory]
        [InlineData("abc12", false, false)]
        [InlineData("abcdef", true, false)]
        [InlineData("abcdefgh12", true, false)]
        [InlineData("abcdefG1", true, true)]
        [InlineData("abcdefg!@", true, false)]
        [InlineData("abcdefg!1", true, true)]
        public void CredentialsFollowThePolicy(string pass, bool six, bool eight)
        {
            Assert.Equal(six, new SingleCredential(pass).IsValid(PasswordPolicy.Instance));
            Assert.Equal(eight, new SingleCredential(pass).IsValid(Eight));
            // A dual credential is valid under the default policy exactly when the tested password
            // is, whichever position it takes.
            Assert.Equal(six, new DualCredential(pass, "longenough").IsValid(PasswordPolicy.Instance));
            Assert.Equal(six, new DualCredential("longenough", pass).IsValid(PasswordPolicy.Instance));
        }

        [Fact]
        public void EmptyCredentialsAreInvalidAndFinalPasswordUsesBothOfADual()
        {
            Assert.False(new SingleCredential().IsValid(PasswordPolicy.Instance));
            Assert.False(new SingleCredential(null).IsValid(PasswordPolicy.Instance));
            Assert.Throws<ArgumentNullException>(() => new SingleCredential("abcdef").IsValid(null));
            // Changing only the second half changes the final password, so both halves feed into
            // it.
            Assert.NotEqual(new DualCredential("first1", "other222").FinalPassword.Value, new DualCredential("first1", "second22").FinalPassword.Value);
            Assert.Equal("secret", new SingleCredential("secret").FinalPassword.Value);
            var options = new CredentialFormatOptions(new SingleCredential("one"));
            options.AddCredential(new SingleCredential("two"));
            Assert.Equal("one", options.Credentials[0].FinalPassword.Value);
        }

        [Fact]
        public void VaultAndDeviceNames()
        {
            // A \??\ prefix marks a file-hosted vault and is stripped by parsing; a plain path is
            // returned unchanged.
            Assert.True(Common.IsVaultDeviceName(@"\??\C:\v.ces"));
            Assert.Equal(@"C:\v.ces", Common.ParseVaultDeviceName(@"\??\C:\v.ces"));
            Assert.Equal(@"C:\v.ces", Common.ParseVaultDeviceName(@"C:\v.ces"));
            Assert.True(Common.IsVolumeFileHosted(@"\??\C:\v.ces"));
            Assert.False(Common.IsVolumeFileHosted(@"\Device\Harddisk0\Partition1"));
            Assert.True(Common.IsVolumeDeviceHosted(@"\DEVICE\Harddisk0\Partition1"));
            Assert.False(Common.IsVolumeDeviceHosted(@"\??\C:\v.ces"));
            Assert.Throws<ArgumentNullException>(() => Common.ParseVaultDeviceName(null));
        }

        [Fact]
        public void VaultSizeComesFromTheFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[1234]);
            // A negative size means the file's length is read; a given size is kept, and a missing
            // file gives -1.
            Assert.Equal(1234, new Vault(file, -1).Size);
            Assert.Equal(50, new Vault(file, 50).Size);
            File.Delete(file);
            Assert.Equal(-1, new Vault(file, -1).Size);
            Assert.Throws<ArgumentNullException>(() => new Vault(null, 1));
        }
    }
}
