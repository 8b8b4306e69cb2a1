using System;

namespace DalroVio.Diagnostics.Exceptions;

/// <summary>
/// Interface for objects that handle exceptions
/// </summary>
public interface IExceptionHandler
{
    /// <summary>
    /// Called by someone else when wants to pipe exceptions through this object handler
    /// </summary>
    void SignalHandledException(Exception exception);
}
