using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace DalroVio.Windows.AttachedBehaviours
{
    /// <summary>
    /// Attached culture of an element and its descendants (the value is inherited down the tree).
    /// A framework element given a culture takes it as its Language, so bindings below it format
    /// and convert in that culture.
    /// </summary>
    public static class Localization
    {
        public static readonly DependencyProperty CultureProperty = DependencyProperty.RegisterAttached(
            "Culture", typeof(CultureInfo), typeof(Localization),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnCultureChanged));

        public static CultureInfo GetCulture(DependencyObject element)
        {
            return (CultureInfo)element.GetValue(CultureProperty);
        }

        public static void SetCulture(DependencyObject element, CultureInfo value)
        {
            element.SetValue(CultureProperty, value);
        }

        private static void OnCultureChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only the element the culture is set on needs its Language changed; Language is
            // itself inherited by the elements below.
            if (d is FrameworkElement element && e.NewValue is CultureInfo culture && element.ReadLocalValue(CultureProperty) != DependencyProperty.UnsetValue)
            {
                element.Language = XmlLanguage.GetLanguage(culture.IetfLanguageTag);
            }
        }
    }
}
