using System.IO;

namespace MeltaZo.CESecure.EncryptoData
{
    /// <summary>
    /// A drive that can be encrypted or is mounted. DriveName is a device path such as
    /// \Device\Harddisk0\Partition1, or \??\ followed by the file path for a mounted vault.
    /// </summary>
    public class AvailableDrive
    {
        public string DriveName { get; set; }

        public string DriveLetter { get; set; }

        public long DeviceSize { get; set; }

        public bool RootDrive { get; set; }

        public int DriveNumber { get; set; }

        public PartitionType PartitionType { get; set; }

        public DriveInfo DriveInfo { get; set; }
    }
}
