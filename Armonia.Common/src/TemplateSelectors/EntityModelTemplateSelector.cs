/*
 * Picks a template for model objects by looking up "DATA_" plus each class name along the item's
 * inheritance chain, then a generic IEntityModel template. Null items and Binding.DoNothing get
 * the "DATA_UnknownModel" template instead. In every path the base selector, which returns null,
 * is the last fallback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DalroVio.Entities;
using DalroVio.Windows.Extensions;

namespace Armonia.Common.TemplateSelectors
{
    public class EntityModelTemplateSelector : DataTemplateSelector
    {
        #region Constructors
        /// <summary>
        /// Private, so Default is the only instance.
        /// </summary>
        private EntityModelTemplateSelector()
        {
        }
        #endregion

        #region Instancer
        private sealed class Instancer
        {
            internal static readonly EntityModelTemplateSelector _Instance = new EntityModelTemplateSelector();
        }
        public static EntityModelTemplateSelector Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region Implementation

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            // Binding.DoNothing is a sentinel a converter can return; it is handled like null so
            // it is never looked up by its own type.
            if (item != null && !ReferenceEquals(item, Binding.DoNothing))
            {
                System.Type type = item.GetType();
                System.Type entityIntType = typeof(IEntityModel);
                for (; type != null; type = type.BaseType)
                {
                    template = container.TryFindResource<DataTemplate>("DATA_" + type);
                    if (template == null && entityIntType.IsAssignableFrom(type))
                        continue;
                    break;
                }
                // The generic key is "DATA_" plus the interface's full type name.
                return template ??
                       container.TryFindResource<DataTemplate>("DATA_" + entityIntType) ??
                       base.SelectTemplate(item, container);
            }
            return container.TryFindResource<DataTemplate>("DATA_UnknownModel") ?? base.SelectTemplate(item, container);
        }
        #endregion
    }
}
