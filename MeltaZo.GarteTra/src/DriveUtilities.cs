using System.IO;
using System.Collections.Generic;

namespace MeltaZo.GarteTra
{
    /// <summary>
    /// A convenient class that is used to find drive letters that are not in use
    /// </summary>
    public static class DriveUtilities
    {
        /// <summary>
        /// Gets the first drive letter that is available; returns null if none
        /// </summary>
        public static string FirstAvailableDriveLetter
        {
            get
            {
                string [] driveLetters = GetAvailableDriveLetters();

                if (driveLetters.Length == 0)
                {
                    return null;
                }

                return driveLetters[0];
            }
        }

        /// <summary>
        /// Gets a list of all available drives starting with the letter C by itself
        /// </summary>
        /// <returns>the string collection where each element is a different available drive</returns>
        public static string[] GetAvailableDriveLetters()
        {
            List<string> driveResults = new List<string>();

            for (int i = 67; i <= 90; i++)
            {
                string driveLetter = new string((char)i, 1);

                DriveInfo driveInfoQuery = new DriveInfo(driveLetter);

                if (!driveInfoQuery.IsReady &&
                    driveInfoQuery.DriveType == DriveType.NoRootDirectory)
                {
                    driveResults.Add(driveLetter);
                }
            }

            return driveResults.ToArray();
        }
    }
}
