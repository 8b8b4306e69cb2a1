namespace DalroVio.Interfaces;

/// <summary>
/// Defines an object that knows its parent.
/// </summary>
public interface IChildBase
{
    object Parent { get; set; }
}

/// <summary>
/// Defines an object that knows its parent of type <typeparamref name="T" />.
/// </summary>
public interface IChildBase<T> : IChildBase
{
    new T Parent { get; set; }
}
