/*
 * Plain settable mount choices. The strings start null and the flags start false until assigned.
 */
namespace MeltaZo.CESecure.EncryptoData
{
    /// <summary>
    /// How a volume is mounted.
    /// </summary>
    public class MountOptionsManaged
    {
        public string DriveLetter { get; set; }

        public bool OpenExplorerWindows { get; set; }

        public bool ReadOnly { get; set; }

        public bool Removable { get; set; }

        public string VolumeName { get; set; }
    }
}
