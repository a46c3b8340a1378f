/*
 * Creates a new encrypted vault file of fixed size with a passphrase and volume name, returning
 * "passed", "fail" or "system fail".
 */
using System;
using System.Windows.Forms;
using MeltaZo.CESecure.EncryptoController;
using MeltaZo.CESecure.EncryptoData;

namespace CESecureClient
{
    class CreateVaultFile
    {
        private FormatStatus nuVill = new FormatStatus();

        public string FormatCE(string fPath, string fPassPhrase, string vName)
        {
            EncryptoVault bucket = new EncryptoVault { EncryptionAlgorithm = EncryptionAlgorithm.Aes256, HashAlgorithm = HashAlgorithm.Ripemd160 };
            Vault nuVault = new Vault();
            // 146800640 is 140 × 1024 × 1024 bytes. The size actually given to CreateVault is
            // fSize1 below, which holds the same value.
            long fSize = System.Convert.ToInt64(146800640); //  140MB
            nuVault.Size = fSize;
            nuVault.Path = fPath;
            Application.DoEvents();
            new SingleCredential(fPassPhrase);
            Application.DoEvents();
            try
            {
                nuVill.FStat = 0;
                nuVill.IsFormatting = true;
                long fSize1 = System.Convert.ToInt64(146800640); //  140MB
                // The vault is formatted as exFAT. A false return gives "fail", while an exception
                // is shown in a message box and then reported as "system fail".
                if (VaultController.CreateVault(fPassPhrase, fPath, fSize1, vName, DriveFormat.ExFat))
                {
                    return "passed";
                }
                return "fail";
            }
            catch (Exception ax)
            {
                MessageBox.Show("System Failure : " + ax.Message, "Create Vault Procedure");
            }

            return "system fail";
        }
    }
}
