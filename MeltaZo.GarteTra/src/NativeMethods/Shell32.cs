/*
 * Declares the shell32 calls that take icons out of files.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MeltaZo.GarteTra.NativeMethods {
    /// <summary>Managed declarations of the shell32 icon calls.</summary>
    public static class Shell32 {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr ExtractIcon(IntPtr hInst, string lpszExeFileName, int nIconIndex);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr ExtractAssociatedIcon(IntPtr hInst, StringBuilder lpIconPath, out int lpiIcon);
    }
}
