using System;
using DalroVio.Diagnostics.Logging;

namespace DalroVio.Extensions
{
    public static class ExceptionLogExtensions
    {
        /// <summary>
        /// Writes the exception to the log as a warning and returns the text written (the warning
        /// counterpart of ExceptionExtensions.LogAsError).
        /// </summary>
        public static string LogAsWarning(this Exception exception, string message = null)
        {
            var logMessage = exception.GetLogMessage(message);
            LogManager.WriteWarning(logMessage);
            return logMessage;
        }

        /// <summary>
        /// Writes the exception to the log with the given message type and returns the text written
        /// (DalroVio.Audio.Protocols.Http4221's HTTP slicer logs a frame it cannot read as an error this way).
        /// </summary>
        public static string Log(this Exception exception, LogMessageType type, string message = null)
        {
            var logMessage = exception.GetLogMessage(message);
            LogManager.Write(type, logMessage);
            return logMessage;
        }
    }
}
