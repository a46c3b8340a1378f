namespace MeltaZo.CESecure.EncryptoController
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The controller's shared entry points: the engine, the licence and device name parsing.
    /// </summary>
    public static class General
    {
        private static License _license = new License();

        /// <summary>
        /// The engine every operation goes through.
        /// </summary>
        public static ICryptography Engine
        {
            get { return TrueCryptController.Instance; }
        }

        public static License License
        {
            get { return _license; }
        }

        /// <summary>
        /// Reads the disk and partition numbers of a device name such as
        /// \Device\Harddisk1\Partition2; false for any other name.
        /// </summary>
        public static bool ParseHardDiskAndPartitionNumbers(string driveName, out int disk, out int partition)
        {
            disk = -1;
            partition = -1;
            Match match = Regex.Match(driveName ?? String.Empty, @"^\\Device\\Harddisk(\d+)\\Partition(\d+)$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return false;
            }
            disk = Int32.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            partition = Int32.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            return true;
        }
    }
}
