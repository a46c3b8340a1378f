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
        private FormatStatus formatStatus = new FormatStatus();

        public string FormatCE(string fPath, string fPassPhrase, string volumeName)
        {
            EncryptoVault bucket = new EncryptoVault { EncryptionAlgorithm = EncryptionAlgorithm.Aes256, HashAlgorithm = HashAlgorithm.Ripemd160 };
            Vault vault = new Vault();
            // 146800640 is 140 × 1024 × 1024 bytes.
            long fSize = 146800640; //  140MB
            vault.Size = fSize;
            vault.Path = fPath;
            Application.DoEvents();
            Application.DoEvents();
            try
            {
                formatStatus.FStat = 0;
                formatStatus.IsFormatting = true;
                // The vault is formatted as exFAT. A false return gives "fail", while an exception
                // is shown in a message box and then reported as "system fail".
                if (VaultController.CreateVault(fPassPhrase, fPath, fSize, volumeName, DriveFormat.ExFat))
                {
                    return "passed";
                }
                return "fail";
            }
            catch (Exception ex)
            {
                MessageBox.Show("System Failure : " + ex.Message, "Create Vault Procedure");
            }

            return "system fail";
        }
    }
}
