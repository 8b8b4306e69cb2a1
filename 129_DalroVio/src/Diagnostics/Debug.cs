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
    }
}
