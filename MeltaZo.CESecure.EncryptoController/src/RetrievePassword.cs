/*
 * Declares a delegate that takes RetrievePasswordArgs and returns a bool.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    public delegate bool RetrievePassword(RetrievePasswordArgs passwordData);
}
