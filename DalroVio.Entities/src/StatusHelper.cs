using System;
using System.Linq;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Default status of a container: its id is the container path and its registry holds the
    /// editable state of each serializable, editable component, keyed by component name. Read-only
    /// components are not saved.
    /// </summary>
    public static class StatusHelper
    {
        public static string GetContainerFullName(IComponentContainer container)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            return container.GetContainerPath();
        }

        public static BaseStatus GetBaseStatus(IComponentContainer container, StatusOperation operation)
        {
            var status = new BaseStatus { Id = GetContainerFullName(container) };
            foreach (var component in container.Components.OfType<IEditableComponent>())
            {
                if (IsSaved(component) && component.Name != null)
                {
                    status.Registry[component.Name] = component is IEditableMultiComponent multi ? multi.BaseEditableState : component.EditableState;
                }
            }
            return status;
        }

        /// <summary>
        /// Sets each saved component found in the registry; components missing from it keep their
        /// value. A null status changes nothing.
        /// </summary>
        public static void SetBaseStatus(IComponentContainer container, BaseStatus status, StatusOperation operation)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            if (status?.Registry == null)
            {
                return;
            }

            foreach (var component in container.Components.OfType<IEditableComponent>())
            {
                if (!IsSaved(component) || component.Name == null || !status.Registry.TryGetValue(component.Name, out var value))
                {
                    continue;
                }

                if (component is IEditableMultiComponent multi)
                    multi.BaseEditableState = value;
                else
                    component.EditableState = value;
            }
        }

        private static bool IsSaved(IEditableComponent component)
        {
            return component.Serializable && component.Exist && !(component is IReadOnlyComponent);
        }
    }
}
