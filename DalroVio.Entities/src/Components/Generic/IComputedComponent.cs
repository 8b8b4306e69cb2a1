namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed computed component.
    /// </summary>
    public interface IComputedComponent<T> : IComponent<T>, IComputedComponent
    {
        new T ComputedState { get; }
    }
}
