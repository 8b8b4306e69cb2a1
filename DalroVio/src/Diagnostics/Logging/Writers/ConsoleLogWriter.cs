using System;
using DalroVio.Extensions;

namespace DalroVio.Diagnostics.Logging.Writers
{
    /// <summary>
    /// A log listener that is useful for debugging an app that has a console subsystem attached (like a windows service).
    /// </summary>
    public class ConsoleLogWriter : BaseLogWriter
    {
        protected override bool OnWrite(LogMessage message)
        {
            // Uses the current culture's date format, unlike the trace writer's fixed format.
            Console.WriteLine($"[{message.Timestamp.ToString()}] >> {message.Text}");
            return true;
        }
    }
}
