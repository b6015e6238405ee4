using System;
using System.Diagnostics;

namespace ProTrade
{
    /// <summary>
    /// Traces navigation steps and reports caught exceptions to the debug log.
    /// </summary>
    public static class DebugInfo
    {
        public static void Log(string message)
        {
            Debug.WriteLine("[DebugInfo] " + message);
        }

        public static void Log(object source, string step)
        {
            Log((source == null ? "null" : source.GetType().ToString()) + " " + step);
        }

        public static void Report(Exception e)
        {
            Debug.WriteLine("[DebugInfo] " + e);
        }
    }
}
