/*
 * Shows a monitored impedance as text in the binding culture, or the localized Unknown text when
 * the value is NaN.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ImpedanceMonitorValueConverter : IValueConverter
    {
        public static ImpedanceMonitorValueConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly ImpedanceMonitorValueConverter _Instance = new ImpedanceMonitorValueConverter();
        }

        private ImpedanceMonitorValueConverter() {}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            // The cast throws on null or on any boxed type other than double, and nothing here
            // catches it.
            double d = (double)value;
			// NaN is the only value shown as Unknown; every other double, including the
			// infinities, is formatted with the binding culture.
			return double.IsNaN(d) ? LocalizationManager.GetResource<string>(AudioCommonTextKeys.Unknown) : d.ToString(culture);
		}

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
