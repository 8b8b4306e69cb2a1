namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed editable component: EditableState is the coerced value set by the user, RawEditableState
    /// the value as it was set.
    /// </summary>
    public interface IEditableComponent<T> : IComponent<T>, IEditableComponent
    {
        new T EditableState { get; set; }

        new T RawEditableState { get; }
    }
}
