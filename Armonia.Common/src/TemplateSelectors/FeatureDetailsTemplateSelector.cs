/*
 * Selects, and checks for, a feature's document-view template, keyed by a ComponentResourceKey of
 * the feature's own runtime type with id "DOCUMENT_VIEW". SelectTemplate asks the container, while
 * HasDataTemplate consults only Application.Current.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Entities.Features;
using DalroVio.Windows.Extensions;

namespace Armonia.Common.TemplateSelectors
{
    public class FeatureDetailsTemplateSelector : DataTemplateSelector
    {
        private sealed class Instancer
        {
            internal static readonly FeatureDetailsTemplateSelector _Instance = new FeatureDetailsTemplateSelector();
        }
        public static FeatureDetailsTemplateSelector Default
        {
            get { return Instancer._Instance; }
        }

        public static bool HasDataTemplate(Feature feature)
        {
            return HasDataTemplate(feature, "DOCUMENT_VIEW");
        }

        public static bool HasDataTemplate(Feature feature, string resourceId)
        {
            if (feature != null)
            {
                // Only the exact runtime type is keyed, so a template keyed on a base feature
                // class does not match; ComponentResourceKey equality compares the type as well as
                // the id.
                ComponentResourceKey key = new ComponentResourceKey(feature.GetType(), resourceId);
                // Yields false when no application exists or the resource is not a DataTemplate.
                object resource = Application.Current?.TryFindResource(key);
                if (resource != null && resource is DataTemplate)
                    return true;
            }
            return false;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Feature entity = item as Feature;

            if (entity != null)
            {
                ComponentResourceKey key = new ComponentResourceKey(entity.GetType(), "DOCUMENT_VIEW");
                var value = container.TryFindResource<object>(key);
                if (value != null && value is DataTemplate)
                    return (DataTemplate)value;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
