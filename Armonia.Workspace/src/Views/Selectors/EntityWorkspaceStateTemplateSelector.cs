/*
 * Selects the DataTemplate for an EntityContext from the shared EntityViewStates.Istance, keyed by
 * the runtime type of the context's WorkspaceState. Whenever no template applies, it defers to the
 * base DataTemplateSelector, which returns null.
 */
using System.Windows;
using System.Windows.Controls;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.Views.Entity;

namespace Armonia.Workspace.Views.Selectors
{
    public class EntityWorkspaceStateTemplateSelector : DataTemplateSelector

    {
        private static EntityWorkspaceStateTemplateSelector m_istance;
        public static EntityWorkspaceStateTemplateSelector Istance => m_istance ?? (m_istance = new EntityWorkspaceStateTemplateSelector());

        private EntityWorkspaceStateTemplateSelector()
        {
            
        }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            EntityViewStates entityState = EntityViewStates.Istance;

            var entityContext = item as EntityContext;
            if (entityContext == null || entityState == null)
            {
                // Covers items that are not an EntityContext and a null EntityViewStates.Istance.
                return base.SelectTemplate(null, container);                
            }

            DataTemplate dt = null;

            if (entityContext.WorkspaceState != null)
            {
                // The type interpolates as its namespace-qualified name, so the key is
                // DATA_ENTITY_ followed by that full name.
                string itemKey = $"DATA_ENTITY_{entityContext.WorkspaceState.GetType()}";

                if (entityState.Contains(itemKey))
                {
                    dt = entityState[itemKey] as DataTemplate;                    
                }                
            }
            else
            {
                return base.SelectTemplate(null, container);
            }

            // Passing the entity to the base call still yields null, since the base selector
            // ignores the item.
            return dt ?? base.SelectTemplate(entityContext.Entity, container);
        }
    }
}
