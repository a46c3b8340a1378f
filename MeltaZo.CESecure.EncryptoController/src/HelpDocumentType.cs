/*
 * Identifies which help document is meant: quick start, about, license agreement or FAQ.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    public enum HelpDocumentType
    {
        QuickStart,
        About,
        LicenseAgreement,
        Faq
        
    }
}
