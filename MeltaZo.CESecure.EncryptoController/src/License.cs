namespace MeltaZo.CESecure.EncryptoController
{
    using MeltaZo.CESecure.EncryptoData;

    /// <summary>
    /// Gives the format options that new volumes are made with.
    /// </summary>
    public class License
    {
        public CoreOption<DriveFormat> GetDriveFormat(DriveFormat driveFormat)
        {
            return new CoreOption<DriveFormat>(driveFormat);
        }
    }
}
