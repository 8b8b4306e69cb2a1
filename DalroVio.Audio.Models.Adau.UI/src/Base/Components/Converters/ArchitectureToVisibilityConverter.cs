/*
 * Hides an element for the _2In_2Out_Inverse architecture and shows it for every other
 * AdauBasedConfig value. Hidden keeps the element's layout space, unlike Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;

using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
    [ValueConversion(typeof(AdauBasedConfig), typeof(Visibility))]
    public class ArchitectureToVisibilityConverter : IValueConverter
    {
        #region singleton
        private static class Instancer
        {
            internal static readonly ArchitectureToVisibilityConverter _Instance = new ArchitectureToVisibilityConverter();
        }
        public static ArchitectureToVisibilityConverter Default { get { return Instancer._Instance; } }
        #endregion
        #region IValueConverter Membri di

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Input that is not a config value, including null, leaves the target unchanged.
            if (value != null && value is AdauBasedConfig)
            {
                // Only one architecture is hidden. Adding another hidden kind means extending this
                // comparison.
                return (AdauBasedConfig)value == AdauBasedConfig._2In_2Out_Inverse ? Visibility.Hidden : Visibility.Visible;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
        }

        #endregion
    }
}
