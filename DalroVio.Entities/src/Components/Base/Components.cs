/*
 * Extension that wraps an editable component in a ReadOnlyComponent owned by the given container.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Base
{
    public static class Components
    {
        public static ReadOnlyComponent<T> AsReadOnly<T>(this IEditableComponent<T> component, IComponentContainer container)
        {
            return new ReadOnlyComponent<T>(container, component);
        }
    }
}
