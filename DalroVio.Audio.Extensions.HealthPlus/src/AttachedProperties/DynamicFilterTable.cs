/*
 * Defines an attached string property named Placeholder that any dependency object can carry,
 * defaulting to an empty string; the static set and get methods are the accessors XAML uses for
 * it.
 */
using System.Windows;

namespace DalroVio.Audio.Extensions.HealthPlus.AttachedProperties
{
    public class DynamicFilterTable
    {
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.RegisterAttached("Placeholder", typeof(string), typeof(DynamicFilterTable), new PropertyMetadata(string.Empty));

        public static void SetPlaceholder(DependencyObject element, string value)
        {
            element.SetValue(PlaceholderProperty, value);
        }

        public static string GetPlaceholder(DependencyObject element)
        {
            return (string)element.GetValue(PlaceholderProperty);
        }
    }
}
