/*
 * Outcomes of cryptography initialization. SelfTestsFailed is fixed at 9, while the others count
 * up from 0.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    public enum CryptographyInitializeStatus
    {
        Success,
        RandomizerError,
        ErrorLoadingDriver,
        InvalidDriverVersion,
        DriverNotFound,
        DriverAdminPrivileges,
        SelfTestsFailed = 9
    }
}
