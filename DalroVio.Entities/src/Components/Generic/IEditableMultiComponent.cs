using System.Collections.Generic;

namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed multi component: BaseEditableState merged with the merged components gives
    /// EditableState.
    /// </summary>
    public interface IEditableMultiComponent<T> : IEditableComponent<T>, IEditableMultiComponent
    {
        new IEnumerable<IEditableComponent<T>> MergedComponents { get; }

        new T BaseEditableState { get; set; }

        new T MergedEditableState { get; }

        new T EditableState { get; }

        T PreviewEditableState(T baseState);

        void Merge(IEditableComponent<T> component);

        bool Unmerge(IEditableComponent<T> component);
    }
}
