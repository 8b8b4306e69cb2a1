namespace DalroVio.Generic;

/// <summary>
/// Interface representing an object that can change a value of type T based on another value of type T.
/// </summary>
public interface IValueChanger<T>
{
    /// <summary>
    /// Changes a value and applies a change to it, according to internal rules of the object it is implemented in
    /// and returns the changed value.
    /// </summary>
    /// <param name="value">The old value that needs to be changed</param>
    /// <param name="change">The change that represents the value change</param>
    /// <returns>The new value, after having applied the change to it</returns>
    /// <remarks>
    /// The background logic behind how the changes are applied, depend on how the internal implementation works.
    /// </remarks>
    T ApplyChange(T value, T change);
}
