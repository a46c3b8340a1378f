/*
 * Copies a COM-allocated Unicode string into a managed string and then frees the native buffer, so
 * callers hand over ownership of the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace MeltaZo.GarteTra.TaskScheduler {
    // Task Scheduler lib
    // Managed class for the help with the memory functions of COM
    class CoTaskMem {
        public static string LPWStrToString(IntPtr lpwstr) {
            string s = Marshal.PtrToStringUni(lpwstr);
            Marshal.FreeCoTaskMem(lpwstr);
            return s;
        }
    }
}
