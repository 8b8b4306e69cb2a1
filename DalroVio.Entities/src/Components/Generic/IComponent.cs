namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed component: its state and its state details work on T.
    /// </summary>
    public interface IComponent<T> : IComponent
    {
        new T State { get; }

        new IStateDetails<T> StateDetails { get; }
    }
}
