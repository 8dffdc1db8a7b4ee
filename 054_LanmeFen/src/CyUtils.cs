using System;
using System.Diagnostics;

namespace LanmeFen
{
    internal static class CyUtils
    {
        /// <summary>
        /// Errors of this library are not shown to the user; they go to the trace listeners.
        /// </summary>
        internal static void LogError(string message)
        {
            Trace.TraceError(message);
        }
    }
}
