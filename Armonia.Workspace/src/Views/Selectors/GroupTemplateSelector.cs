/*
 * Picks the DataTemplate for a grouping entity from the shared GroupTemplates.Istance, using a key
 * built from the container element's Name and the group's model type. The item may be an
 * EntityContext, which is unwrapped to its Entity, or an IEntity directly. Only entities whose
 * Model is an IGroupModel of a listed group type are matched. Every other case, including an
 * unnamed container, defers to the base selector, which returns null.
 */
using System.Windows;
using System.Windows.Controls;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.Views.Entity;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Windows.Grouping;

namespace Armonia.Workspace.Views.Selectors
{
    public class GroupTemplateSelector : DataTemplateSelector
    {
        private static GroupTemplateSelector m_istance;
        public static GroupTemplateSelector Istance => m_istance ?? (m_istance = new GroupTemplateSelector());
        
        private GroupTemplateSelector()
        {
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The key needs the element's Name, so a container that is not a FrameworkElement
            // cannot be matched.
            if (!(container is FrameworkElement element))
            {
                return base.SelectTemplate(null, container);
            }

            string containerName = element.Name;
            if (string.IsNullOrWhiteSpace(containerName))
            {
                return base.SelectTemplate(null, container);
            }

            GroupTemplates groupTemplates = GroupTemplates.Istance;
            if (groupTemplates == null)
            {
                return base.SelectTemplate(null, container);
            }

            // The name keeps its original casing while the group suffix is upper-case, so an
            // element named "Tree" holding an ArrayGroup gives TEMPLATE_Tree_ARRAYGROUP.
            string itemKey = $"TEMPLATE_{containerName}_";

            IEntity entityContext;
            if (item is EntityContext entity)
            {
                entityContext = entity.Entity;
            }
            else
            {
                entityContext = item as IEntity;
            }

            if (entityContext == null)
            {
                return base.SelectTemplate(null, container);
            }

           
            if (!(entityContext.Model is IGroupModel model))            
            {
                return base.SelectTemplate(null, container);
            }

            switch (model.GroupType)
            {
                case GroupModelType.BasicGroup:
                    itemKey += "BASICGROUP";
                    break;
                case GroupModelType.AdvancedGroup:
                    itemKey += "ADVANCEDGROUP";
                    break;
                case GroupModelType.ArrayGroup:
                    itemKey += "ARRAYGROUP";
                    break;
                // Any GroupType not listed here has no template key.
                default:
                    return base.SelectTemplate(null, container);
            }

            DataTemplate dt = null;

            if (groupTemplates.Contains(itemKey))
            {
                dt = groupTemplates[itemKey] as DataTemplate;
            }

            // A missing key or an entry that is not a DataTemplate falls through to the base
            // result.
            return dt ?? base.SelectTemplate(item, container);
        }
    }
}
