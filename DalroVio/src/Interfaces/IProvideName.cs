namespace DalroVio.Interfaces;

/// <summary>
/// An object with a display name.
/// </summary>
public interface IProvideName
{
    string Name { get; }
}
