using System.Diagnostics;

namespace DalroVio.Diagnostics
{
    /// <summary>
    /// Measuring helpers for diagnostics.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Runs the action and returns how long it took.
        /// </summary>
        public static TimeSpan Time(Action action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var stopwatch = Stopwatch.StartNew();
            action();
            stopwatch.Stop();
            return stopwatch.Elapsed;
        }

        /// <summary>
        /// Text for the log of an exception being reported: the title and the message (each when given), then the
        /// exception with its inner exceptions and stack traces.
        /// </summary>
        public static string GetExceptionLogMessage(Exception exception, string title = null, string message = null)
        {
            var header = string.Join(Environment.NewLine, new[] { title, message }.Where(text => !string.IsNullOrEmpty(text)));
            return DalroVio.Extensions.ExceptionExtensions.GetLogMessage(exception, header.Length == 0 ? null : header);
        }
    }
}
