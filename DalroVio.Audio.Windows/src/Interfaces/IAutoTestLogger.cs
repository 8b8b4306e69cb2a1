using DalroVio.Diagnostics.Logging;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes the static auto test logger
    /// </summary>
    public interface IAutoTestLogger
    {
        /// <summary>
        /// Logs a message with a specified type
        /// </summary>
        void AddLog(string message,
            LogMessageType type = LogMessageType.Debug | LogMessageType.Warning | LogMessageType.Error);

        /// <summary>
        /// Gets whether or not to log verbose logs
        /// </summary>
        bool IsVerbose { get; set; }

        /// <summary>
        /// Gets the log path
        /// </summary>
        string LogPath { get; }
    }
}
