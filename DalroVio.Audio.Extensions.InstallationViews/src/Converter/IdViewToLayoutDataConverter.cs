/*
 * Derives a layout-data key from a view id by appending a fixed suffix, then hands the result to
 * the inherited GuidToLayoutDataConverter.Convert.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Controls.Layout;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class IdViewToLayoutDataConverter:GuidToLayoutDataConverter
    {
        public static IdViewToLayoutDataConverter ViewDefault => Instancer._Instance;
        
        public override object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without this check, a null or unset value would still be formatted into a key.
            if (value == null || value == DependencyProperty.UnsetValue)
                return Binding.DoNothing;
            
            // The value is formatted with its ToString, so an id of 42 becomes "42_" followed by
            // the fixed suffix.
            return base.Convert($"{value}_089A09E8-F294-44AC-8DD7-96D06228BBCB", targetType, parameter, culture);
        }

        private static class Instancer
        {
            public static readonly IdViewToLayoutDataConverter _Instance = new IdViewToLayoutDataConverter();
        }
    }
}
