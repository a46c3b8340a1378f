/*
 * Declares the user32 and gdi32 calls that read the screen's device capabilities.
 */
using System;
using System.Runtime.InteropServices;

namespace MeltaZo.GarteTra.NativeMethods {
    /// <summary>Managed declarations of the device context calls.</summary>
    public static class Win32 {
        /// <summary>GetDeviceCaps index: pixels per logical inch along the screen width.</summary>
        public const int LOGPIXELSX = 88;

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
    }
}
