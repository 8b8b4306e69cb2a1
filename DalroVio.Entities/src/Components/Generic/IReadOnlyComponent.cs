namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed read-only component: the editable state can be read but not set.
    /// </summary>
    public interface IReadOnlyComponent<T> : IEditableComponent<T>, IReadOnlyComponent
    {
        new T EditableState { get; }
    }
}
