// Stand-in for the outside UI framework's UcfContext (HSUCF.WPF.Core): the program's logging.
using System;
using System.Diagnostics;

namespace HSUCF.WPF.Core
{
    public static partial class UcfContext
    {
        public static void LogError(string message, object messageType = null)
        {
            Trace.WriteLine("ERROR " + message);
        }

        public static void LogInfo(string message, object messageType = null)
        {
            Trace.WriteLine("INFO " + message);
        }
    }
}
