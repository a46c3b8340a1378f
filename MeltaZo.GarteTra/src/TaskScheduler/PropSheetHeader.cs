/*
 * The native PROPSHEETHEADER structure that PropertySheetDisplay passes to comctl32. Each union of
 * the native layout is one pointer-sized field here.
 */
using System;
using System.Runtime.InteropServices;

namespace MeltaZo.GarteTra.TaskScheduler {
    /// <summary>Defines the frame and pages of a property sheet.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct PropSheetHeader {
        public Int32 dwSize;
        public Int32 dwFlags;
        public IntPtr hwndParent;
        public IntPtr hInstance;
        /// <summary>hIcon or pszIcon.</summary>
        public IntPtr hIcon;
        public string pszCaption;
        public Int32 nPages;
        /// <summary>nStartPage or pStartPage.</summary>
        public IntPtr nStartPage;
        /// <summary>ppsp or phpage.</summary>
        public IntPtr phpage;
        public IntPtr pfnCallback;
        /// <summary>hbmWatermark or pszbmWatermark.</summary>
        public IntPtr hbmWatermark;
        public IntPtr hplWatermark;
        /// <summary>hbmHeader or pszbmHeader.</summary>
        public IntPtr hbmHeader;
    }
}
