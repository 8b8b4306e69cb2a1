using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Controls.Converters
{
	public class ImpedanceMonitorValueConverter : IValueConverter
	{
		/// <summary>
		///     Defines a static structure to guarantee a lazy inizialization as singleton
		/// </summary>
		private static class Instancer
		{
			/// <summary>
			///     The singleton intance
			/// </summary>
			internal static readonly ImpedanceMonitorValueConverter _Instance = new ImpedanceMonitorValueConverter();
		}

		/// <summary>
		///     Gets the default instance of this class
		/// </summary>
		public static ImpedanceMonitorValueConverter Default
		{
			get { return Instancer._Instance; }
		}

		/// <summary>
		/// Converts a value string (Infinity or NaN)
		/// </summary>
		/// <param name="value"> </param>
		/// <param name="targetType"> </param>
		/// <param name="parameter"></param>
		/// <param name="culture"> </param>
		/// <returns> </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unboxes straight to double, so a null value or any other type throws
			// InvalidCastException.
			double realValue = (double)value;

			// Only NaN is shown as the localized "unknown" text; infinity falls through and is
			// formatted as a number.
			if (double.IsNaN(realValue))
			{
				return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Unknown);
			}

			// The number is formatted with the binding culture, so the decimal separator follows
			// the UI language.
			return realValue.ToString(culture);
		}

		/// <summary>
		///     Not implemented
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
