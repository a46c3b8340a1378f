/*
 * Wraps an AvailableDrive, and the parameterless constructor starts with an empty one. IsValid is
 * false only when the wrapped drive is null, as after passing or setting null.
 */
namespace MeltaZo.CESecure.EncryptoData
{
    public class Device
    {
        private AvailableDrive _driveData;

        public Device()
        {
            _driveData = new AvailableDrive();
        }

        public Device( AvailableDrive driveData )
        {
            _driveData = driveData;
        }

        public bool IsValid()
        {
            return _driveData != null;
        }

        public AvailableDrive DriveData
        {
            get
            {
                return _driveData;
            }
            set
            {
                _driveData = value;
            }
        }
    }
}
