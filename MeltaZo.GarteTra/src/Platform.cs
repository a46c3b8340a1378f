/*
 * Read-only checks of Environment.OSVersion against a platform ID and major/minor version numbers.
 * Each property reads the current value on every call.
 */
using System;

namespace MeltaZo.GarteTra
{
	/// <summary>
	/// A helper class to verify required platform specifications.
	/// </summary>
	public static class Platform
	{
		/// <summary>
		/// True if on Windows 9x platform, false otherwise.
		/// </summary>
		public static bool OnWin9X
		{
			get
			{
				return Environment.OSVersion.Platform == PlatformID.Win32Windows;
			}
		}

		/// <summary>
		/// True if on Windows Me platform, false otherwise.
		/// </summary>
		public static bool OnWinMe
		{
			get
			{
				OperatingSystem os = Environment.OSVersion;
				// Me is identified as the Win32Windows platform with version 4.90.
				if (os.Platform == PlatformID.Win32Windows &&
					os.Version.Major == 4 && os.Version.Minor == 90)
					return true;
				return false;
			}
		}

		/// <summary>
		/// True if on Windows 2000 platform, false otherwise.
		/// </summary>
		public static bool OnWin2K
		{
			get
			{
				OperatingSystem os = Environment.OSVersion;
				// Only the 5.0 version is compared; the platform ID is not checked.
				if (os.Version.Major == 5 && os.Version.Minor == 0)
					return true;
				return false;
			}
		}

		/// <summary>
		/// True if on Windows XP or above platform, false otherwise.
		/// </summary>
		public static bool OnXPOrAbove
		{
			get
			{
				OperatingSystem os = Environment.OSVersion;
				if (os.Platform != PlatformID.Win32NT) return false;
				// 5.1 and 5.2 give true, any major version of 6 or higher gives true, and 5.0
				// gives false; non-NT platforms were already rejected.
				if ((os.Version.Major == 5 && os.Version.Minor >= 1) ||
					os.Version.Major >= 6) return true;
				return false;
			}
		}
	}
}
