/*
 * Chooses a details template by walking the item's class chain and looking up "DETAILS_" plus each
 * type's full name from the container. When no template is found, it falls back to the base
 * selector, which returns null.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Entities;
using DalroVio.Windows.Extensions;

namespace Armonia.Common.TemplateSelectors
{
    public class EntityDetailsTemplateSelector : DataTemplateSelector
    {
        private sealed class Instancer
        {
            internal static readonly EntityDetailsTemplateSelector _Instance = new EntityDetailsTemplateSelector();
        }
        public static EntityDetailsTemplateSelector Default
        {
            get { return Instancer._Instance; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            if (item != null)
            {
                System.Type type = item.GetType();
                System.Type entityIntType = typeof(IEntity);
                // Stops at the first template found, or after trying the first type that no longer
                // implements IEntity: for C : B with B implementing IEntity, it tries C, then B,
                // then System.Object.
                for (; type != null; type = type.BaseType)
                {
                    template = container.TryFindResource<DataTemplate>("DETAILS_" + type);
                    if (template == null && entityIntType.IsAssignableFrom(type))
                        continue;
                    break;
                }
            }
            return template ?? base.SelectTemplate(item, container);
        }
    }
}
