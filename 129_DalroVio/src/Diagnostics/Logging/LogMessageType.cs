using System.ComponentModel;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Enumeration of the log message types
/// </summary>
public enum LogMessageType : ushort
{
    /// <summary>
    /// Each type is a single bit tested against a LogMessageFilter mask. For example, Trace 128
    /// &amp; Warnings 15 = 0, so it is filtered out.
    /// </summary>
    [Description("Error message")]
    Error = 2,

    [Description("Warning message")]
    Warning = 8,

    [Description("Information message")]
    Information = 32,

    [Description("Tracing message")]
    Trace = 128,

    [Description("Network trace message")]
    NetworkTrace = 1024,

    [Description("Measurement message")]
    Measurement = 2048
}
