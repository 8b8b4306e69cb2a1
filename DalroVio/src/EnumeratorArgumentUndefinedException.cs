using System;

namespace DalroVio;

/// <summary>
/// Exception thrown id specified enumerator values doesn't exists
///  </summary>
public class EnumeratorArgumentUndefinedException : ArgumentException
{
    /// <summary>
    /// Creates an exception specifying parameter name that is not valid
    /// </summary>
    /// <param name="parameter">Name of the parameter</param>
    public EnumeratorArgumentUndefinedException(string parameter) : base("Enumerator value is not defined", parameter)
    {
    }
}
