/*
 * Chooses an entity template from the name of the hosting part and the item's class chain. The
 * container's Name sets a key suffix and decides whether the remoteable-entity template may
 * override the result. Keys of the form "DATA_" + full type name + suffix are tried from the
 * item's class upward, then a generic IEntity key, then the base selector. Foreground parts get an
 * empty template instead of the generic fallback, so they show nothing.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Entities;
using DalroVio.Windows.Extensions;

namespace Armonia.Common.TemplateSelectors
{
    public class EntityTemplateSelector : DataTemplateSelector
    {
        #region Constructors
        public EntityTemplateSelector()
        {
        }
        #endregion

        #region Instancer
        private sealed class Instancer
        {
            internal static readonly EntityTemplateSelector _Instance = new EntityTemplateSelector();
        }
        public static EntityTemplateSelector Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// A shared empty template, created once by the static constructor and returned for
        /// foreground parts that have no type-specific template.
        /// </summary>
        private static DataTemplate m_emptyDataTemplate;

        static EntityTemplateSelector()
        {
            m_emptyDataTemplate = new DataTemplate();
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            DataTemplate referenceTemplate = null;
            string suffix = "";
            // An explicit cast, so a container that is not a FrameworkElement throws
            // InvalidCastException.
            FrameworkElement parent = (FrameworkElement) container;
            bool hasCustomTemplate;
            bool isForeground = false;
            if (parent.Name.Equals("PART_Tooltip"))
            {
                // For example, an item of type Ns.X in PART_Tooltip tries "DATA_Ns.X_TOOLTIP"
                // first.
                suffix = "_TOOLTIP";
                hasCustomTemplate = true;
            }
            else if (parent.Name.Equals("PART_EntitySpecificForeground"))
            {
                hasCustomTemplate = true;
                isForeground = true;
            }
            else
                hasCustomTemplate = parent.Name.Equals("PART_EntitySpecific") ||
                                    parent.Name.Equals("PART_EntitySpecificBackground");
            if (item != null)
            {
                System.Type type = item.GetType();
                System.Type entityIntType = typeof(IEntity);
                // Only parts that are not custom take the remoteable override; Application.Current
                // is null when no application exists, which leaves referenceTemplate null.
                if (!hasCustomTemplate && item is RemoteableEntity)
                {
                    referenceTemplate = Application.Current?.TryFindResource("DATA_DalroVio.Entities_RemoteableEntity") as DataTemplate;
                }
                for (; type != null; type = type.BaseType)
                {
                    template = container.TryFindResource<DataTemplate>("DATA_" + type + suffix);
                    if (template == null && entityIntType.IsAssignableFrom(type))
                        continue;
                    break;
                }
            }
            if (isForeground)
                template = template ?? m_emptyDataTemplate;
                else
            template = template ?? container.TryFindResource<DataTemplate>("DATA_" + typeof(IEntity) + suffix) ?? base.SelectTemplate(item, container);
            // The remoteable template replaces the result only when some template was found; a
            // null from the base selector stays null.
            if (referenceTemplate != null && template != null)
            {
                template = referenceTemplate;
            }
            return template;
        }
        #endregion
    }
}
