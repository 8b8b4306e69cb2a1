using System;

namespace DalroVio.Diagnostics.Logging
{
    /// <summary>
    /// Carries a logged message.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public LogMessage Message { get; }

        /// <summary>
        /// The message is stored as given; null is not rejected.
        /// </summary>
        public LogEventArgs(LogMessage message)
        {
            Message = message;
        }
    }
}
