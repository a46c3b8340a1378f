/*
 * Declares the comctl32 PropertySheet entry point so managed code can pass a PropSheetHeader by
 * reference and get back its Int32 result.
 */
using System;
using System.Runtime.InteropServices;

namespace MeltaZo.GarteTra.TaskScheduler {
    class PropertySheetDisplay {
        [DllImport("comctl32.dll", EntryPoint="PropertySheet")]
        // display windows property sheets
        public static extern Int32 PropertySheet( 
            // structure for property sheet display
            [In, MarshalAs(UnmanagedType.Struct)] ref PropSheetHeader psh
        );
    }
}
