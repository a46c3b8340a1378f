/*
 * Writes the library's log lines through System.Diagnostics.Trace, so whatever listeners the
 * program has (a RemoteTraceListener among them) receive them.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace MeltaZo.GarteTra
{
    public static class Logger
    {
        public static void Verbose(string format, params object[] args)
        {
            Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, format, args), "Verbose");
        }

        public static void Info(string format, params object[] args)
        {
            Trace.TraceInformation(format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Trace.TraceError(format, args);
        }

        public static void Error(Exception ex)
        {
            Trace.TraceError(ex.ToString());
        }
    }
}
