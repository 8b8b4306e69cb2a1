using System;

namespace DalroVio.Exceptions;

/// <summary>
/// Exception thrown when an operation does not complete within its allowed time
/// </summary>
public class OperationTimeoutException : TimeoutException
{
    /// <summary>
    /// Creates an exception with the given message
    /// </summary>
    /// <param name="message">What timed out</param>
    public OperationTimeoutException(string message) : base(message)
    {
    }
}
