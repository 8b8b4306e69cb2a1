using System;
using System.IO;

namespace SollaZa
{
    /* Questo logger serve solo per effettuare il debug in ambito strampa, e si attiva solo se esiste un file SollaZa.log in %temp% */
    public class Logger
    {
        private const string DEBUG_FILE = "%tmp%\\SollaZa.log";

        /// <summary>
        /// Checked once when the class initializes, so creating or deleting the marker file later
        /// has no effect until the process restarts.
        /// </summary>
        private static bool traceEnabled = File.Exists(Environment.ExpandEnvironmentVariables(DEBUG_FILE));

        internal static void TraceWarning(string message)
        {
            if (traceEnabled)
            {
                // Only "%20" is decoded; other escapes stay as written.
                message = message.Replace("%20", " ");
                System.Diagnostics.Trace.Write("+" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ": ");
                System.Diagnostics.Trace.WriteLine(message);
            }
        }
    }
}
