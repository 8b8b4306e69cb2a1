/*
 * Passes a bound string through for display, and shows the "Redundant" mode as "Split - Redundant"
 * when the parameter asks for it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class PortModeToDisplayTextConverter : IValueConverter
    {
        #region Static properties
        public static PortModeToDisplayTextConverter Default { get => Instancer._Instance; }
        #endregion

        #region Constructors

        private PortModeToDisplayTextConverter()
        {
        }

        #endregion

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string originalValue = value as string;

            // A non-string value, null included, leaves the target unchanged.
            if (originalValue == null)
            {
                return Binding.DoNothing;
            }

            // The parameter must be a boxed bool true; the text "True" from plain XAML is a string
            // and fails the is check. The match on "Redundant" is exact and case-sensitive, so
            // "redundant" passes through unchanged.
            if (parameter is bool && (bool)parameter && originalValue == "Redundant")
            {
                return "Split - " + originalValue;
            }

            return originalValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly PortModeToDisplayTextConverter _Instance = new PortModeToDisplayTextConverter();

            #endregion
        }

        #endregion
    }
}
