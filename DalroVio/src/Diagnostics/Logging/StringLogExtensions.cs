namespace DalroVio.Diagnostics.Logging
{
    /// <summary>
    /// Writes an already composed text to the log, e.g. <c>ex.GetLogMessage("...").WriteError()</c>.
    /// </summary>
    public static class StringLogExtensions
    {
        public static void WriteError(this string logMessage)
        {
            LogManager.WriteError(logMessage);
        }

        public static void WriteWarning(this string logMessage)
        {
            LogManager.WriteWarning(logMessage);
        }
    }
}
