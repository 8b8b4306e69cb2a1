namespace DalroVio.Interfaces;

/// <summary>
/// Defines an object that can tell whether another object holds the same values.
/// </summary>
public interface IValuesEquatable<in T>
{
    bool IsEqual(T other);
}
