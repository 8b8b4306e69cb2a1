using System;
using DalroVio.Extensions;

namespace DalroVio;

/// <summary>
/// Timed entry
/// </summary>
public class TimedEntry<T>
{
    #region Public properties

    /// <summary>
    /// Gets the data entry
    /// </summary>
    public T Data { get; }

    /// <summary>
    /// Gets the timestamp of this entry
    /// </summary>
    public DateTime Timestamp { get; }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a limited time entry for the specified data
    /// </summary>
    public TimedEntry(T data)
    {
        // This is local time, so comparisons across a daylight-saving change can be off by an
        // hour.
        Timestamp = DateTime.Now;
        Data  = data;
    }

    #endregion

    /// <inheritdoc />
    public override string ToString() => $"[{Timestamp.ToANSIString()}] {Data}";
}
