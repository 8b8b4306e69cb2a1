/*
 * Sends each message, prefixed with its timestamp, to System.Diagnostics.Trace at the level that
 * matches its type.
 */
using System;
using DalroVio.Extensions;
using System.Diagnostics;

namespace DalroVio.Diagnostics.Logging.Writers
{
    public class TraceLogWriter : BaseLogWriter
    {
        protected override bool OnWrite(LogMessage message)
        {
            // The timestamp uses the fixed yyyy-MM-dd HH:mm:ss.fff pattern from ToANSIString.
            var text = $"[{message.Timestamp.ToANSIString()}] {message.Text}";

            switch (message.Type)
            {
                case LogMessageType.Error:
                    Trace.TraceError(text);
                    break;

                case LogMessageType.Warning:
                    Trace.TraceWarning(text);
                    break;

                case LogMessageType.Information:
                    Trace.TraceInformation(text);
                    break;

                // All the verbose kinds go out through Trace.WriteLine, with no level.
                case LogMessageType.Debug:
                case LogMessageType.Trace:
                case LogMessageType.DebugSdk:
                case LogMessageType.NetworkTrace:
                case LogMessageType.Measurement:
                    Trace.WriteLine(text);
                    break;

                // A type not listed above throws instead of being written.
                default:
                    throw new ArgumentOutOfRangeException(nameof(message), message.Type, null);
            }

            return true;
        }
    }
}
