/*
 * Turns a bound value into a Visibility by comparing its text with the converter parameter's text,
 * so an element shows only for one matching mode and collapses for any other. A single shared
 * instance is exposed through Default and is built by a nested holder class.
 */
using DalroVio.Audio.Common.DSP4;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Audio.Models.DSP4.UI.Converters
{
    public class AddressingModeToVisibilityConverter : IValueConverter
    {
        public static AddressingModeToVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Both sides are compared as strings, so an enum value matches a parameter written
                // as plain text in XAML. For example, a value whose ToString gives "Static" and a
                // parameter of "Static" give Visible. A null parameter throws
                // NullReferenceException here.
                if (value.ToString().Equals(parameter.ToString()))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }

            // A null value leaves the target unchanged instead of collapsing the element.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to perform backward convention");
        }

        #region INSTANCER
        /// <summary>
        /// The static constructor of this nested class runs on first access to _Instance, so the
        /// shared converter is only built when Default is first read.
        /// </summary>
        private static class Instancer
        {
            internal static readonly AddressingModeToVisibilityConverter _Instance;

            static Instancer()
            {
                _Instance = new AddressingModeToVisibilityConverter();
            }
        }
        #endregion
    }
}
