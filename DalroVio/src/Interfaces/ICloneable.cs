namespace DalroVio.Interfaces;

/// <summary>
/// An object that copies itself into a new object of its own type.
/// </summary>
public interface ICloneable<T> : System.ICloneable
{
    new T Clone();
}
