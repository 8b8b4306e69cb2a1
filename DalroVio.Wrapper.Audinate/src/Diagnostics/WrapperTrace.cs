/*
 * Prefixes each message with the wrapper's bracketed tag and passes it to System.Diagnostics.Trace
 * at error or warning level, so it reaches whichever trace listeners are configured.
 */
namespace DalroVio.Wrapper.Audinate.Diagnostics
{
    /// <summary>
    /// Provides tracing utilities for internal use
    /// </summary>
    internal static class WrapperTrace
    {
        private static string formatMessage(string message) => $"[DalroVio.Wrapper.Audinate] {message}";

        internal static void Error(string message) =>
            System.Diagnostics.Trace.TraceError(formatMessage(message));

        internal static void Warning(string message) =>
            System.Diagnostics.Trace.TraceWarning(formatMessage(message));
    }
}
