namespace Common.Logger
{
    using System;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Serves as a Logging facility for this application
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Log output file name
        /// </summary>
        private const string DEBUG_FILE = "ServiceServer.log";

        /// <summary>
        /// Runs once, before first use; Enabled starts true.
        /// </summary>
        static Logger()
        {
            // create a writer and open the file. "ServiceServer.log" will be located in the execution directory
            Enabled = true;
            // Flushing after every write keeps the file current even if the process ends without
            // closing the listener.
            Trace.AutoFlush = true;
            // Listeners live on the static Trace class, so every Trace call in the process also
            // lands in this file, not just calls made through this class.
            Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DEBUG_FILE)));
        }

        /// <summary>
        /// Gets or sets a value which enables/disables logging
        /// </summary>
        public static bool Enabled { get; set; }

        /// <summary>
        /// Traces a warning event
        /// </summary>
        /// <param name="format">The warning message</param>
        /// <param name="args">Any arguments to format</param>
        public static void TraceWarning(string format, params object[] args)
        {
            if (!Enabled)
            {
                return;
            }

            // Only the date and the caller's text are joined here; args are applied afterwards, so
            // braces in format still act as placeholders.
            Trace.TraceWarning(string.Format("{0} - {1}", DateTime.Now, format), args);
        }

        /// <summary>
        /// Traces a info event
        /// </summary>
        /// <param name="format">The message format string</param>
        /// <param name="args">Any arguments to format</param>
        public static void TraceInfo(string format, params object[] args)
        {
            if (!Enabled)
            {
                return;
            }

            Trace.TraceInformation(string.Format("{0} - {1}", DateTime.Now, format), args);
        }

        /// <summary>
        /// Log a system message
        /// </summary>
        /// <param name="format">The message format string</param>
        /// <param name="args">Any arguments to format</param>
        public static void Log(string format, params object[] args)
        {
            // Unlike the other trace methods, this ignores Enabled and always writes.
            Trace.TraceInformation(string.Format("{0} - {1}", DateTime.Now, format), args);
        }
    }
}
