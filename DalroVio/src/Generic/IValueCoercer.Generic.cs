namespace DalroVio.Generic;

/// <summary>
/// An interface for an object that coerces a value of type T based internal list of rules for this specific object implementation.
/// </summary>
public interface IValueCoercer<T> : IValueCoercer
{
    /// <summary>
    /// Coerces a value of type T, that it would make is valid value for some processing or visual control
    /// </summary>
    /// <param name="value">The value that needs to be coerced</param>
    /// <param name="parameter">An optional parameter that can be passed to this method depending on the implementation.</param>
    /// <returns>The coerced value</returns>
    /// <remarks>
    /// The background logic behind how the value is coerced, depend on how the internal implementation works.
    /// </remarks>
    T Coerce(T value, object parameter);
}
