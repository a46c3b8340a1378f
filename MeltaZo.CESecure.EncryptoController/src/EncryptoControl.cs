/*
 * Internal contract for a component that runs a format from the settings held in an
 * EncryptoBucket.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    using MeltaZo.CESecure.EncryptoData;

    internal interface EncryptoControl
    {
        void Format(EncryptoBucket config);
    }
}
