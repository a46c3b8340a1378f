/*
 * Declares a contract for vault and device work: initialization, mounting, dismounting, password
 * changes, formatting, drive listing and opening an Explorer window. Most operations come in
 * pairs. The blocking form returns its outcome, while the Async form returns void and hands its
 * outcome to a caller-supplied EventHandler.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    using System;
    using System.Collections.Generic;
    using MeltaZo.CESecure.EncryptoData;

    public interface ICryptography
    {
        CryptographyInitializeStatus Initialize(bool useDriverCopy);
        DismountResult DismountVolume(string driveLetter, bool forceDismount);
        MountResult MountVault(string driveLetter, Vault vault, MountOptionsManaged mountOptions, Credential credentials);
        MountResult MountDevice(string driveLetter, MeltaZo.CESecure.EncryptoData.AvailableDrive driveData, MountOptionsManaged mountOptions, Credential credentials);
        /// <summary>
        /// Returns nothing; the result reaches the caller only through the
        /// MountProgressCompleteEventArgs callback.
        /// </summary>
        void MountVaultAsync(string driveLetter, Vault vault, MountOptionsManaged mountOptions, Credential credentials, EventHandler<MountProgressCompleteEventArgs> callback);
        void MountDeviceAsync(string driveLetter, AvailableDrive driveData, MountOptionsManaged mountOptions, Credential credentials, EventHandler<MountProgressCompleteEventArgs> callback);
        bool ChangeDevicePassword(AvailableDrive driveData, Credential oldPassword, Credential newPassword);
        void ChangeDevicePasswordAsync(AvailableDrive driveData, Credential oldPassword, Credential newPassword, EventHandler<ChangePasswordCompleteEventArgs> callback);
        bool ChangeVaultPassword(MeltaZo.CESecure.EncryptoData.Vault vaultInfo, Credential oldPassword, Credential newPassword);
        void ChangeVaultPasswordAsync(Vault vaultInfo, Credential oldPassword, Credential newPassword, EventHandler<ChangePasswordCompleteEventArgs> callback);
        /// <summary>
        /// Formatting reports progress through the EncryptoStatusCallback and also returns a
        /// FormatResult. The Async forms keep that progress callback and add a stage-change
        /// EventHandler.
        /// </summary>
        FormatResult FormatDevice(AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions, CredentialFormatOptions credentialOptions, EncryptoStatusCallback progressCallback);
        FormatResult FormatVault(Vault vaultInfo, FormatOptions formatOptions, CryptoOptions cryptoOptions, CredentialFormatOptions credentialOptions, EncryptoStatusCallback progressCallback);
        void FormatDeviceAsync(AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions, CredentialFormatOptions credentialOptions, EventHandler<FormatDeviceStageChangeEventArgs> callback, EncryptoStatusCallback progressCallback);
        void FormatVaultAsync(Vault vaultInfo, FormatOptions formatOptions, CryptoOptions cryptoOptions, CredentialFormatOptions credentialOptions, EventHandler<FormatDeviceStageChangeEventArgs> callback, EncryptoStatusCallback progressCallback);

        int DismountRemovedVolumes();
        int DismountIdleVolumes(int maxVolumeIdleTimeout);
        bool ForceDismountAll();

        /// <summary>
        /// Takes the drive letter as a char, while the mount and dismount members take a string.
        /// </summary>
        void OpenExplorerWindow(char driveLetter);

        /// <summary>
        /// Each listing returns AvailableDrive items, the same type that MountDevice, FormatDevice
        /// and ChangeDevicePassword accept.
        /// </summary>
        List<AvailableDrive> GetEncryptableDrives();
        List<AvailableDrive> GetMountableDrives();
        List<AvailableDrive> GetMountedDrives();
        List<AvailableDrive> GetDataViewDrives();
    }
}
