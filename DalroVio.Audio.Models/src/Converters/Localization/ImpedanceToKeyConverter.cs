namespace DalroVio.Audio.Models.Converters.Localization
{
	using System;
	using System.Windows;
	using System.Windows.Data;

	using DalroVio.Audio.Models.Localization;

	/// <summary>
	/// Converts an impedance value to a text key
	/// </summary>
	[ValueConversion(typeof(Double), typeof(String))]
	public class ImpedanceToKeyConverter : IValueConverter
	{
		/// <summary>
		/// Impedances at or below this value are shown with the numeric format key; anything above
		/// is reported as high.
		/// </summary>
		private const Double IMPEDANCE_THRESHOLD = 30;
		/// <summary>
		/// These two exact values are reserved states that sit above the threshold, so they must be
		/// tested before the threshold comparison or they would read as high.
		/// </summary>
		private const Double IMPEDANCE_LEARNING_THRESHOLD = 655.34;
		private const Double IMPEDANCE_INVALID_VALUE = 655.35;

		private static class Instancer
		{
			internal static readonly ImpedanceToKeyConverter _Instance = new ImpedanceToKeyConverter();
		}

		/// <summary>
		/// Gets the default instance of the converter.
		/// </summary>
		/// <value>The default instance.</value>
		public static ImpedanceToKeyConverter Default { get { return Instancer._Instance; } }

		#region IValueConverter Members

		/// <summary>
		/// Retrieves the correct text key based on a particular impedance value
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A text key formatted value, in the specific impedance value range.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only boxed doubles are converted; an integer or string source yields null.
			if (value != null && value is Double)
			{
				Double impedance = (Double)value;

				if (impedance == IMPEDANCE_INVALID_VALUE)
					return TextKeys.Unknown;

				if (impedance == IMPEDANCE_LEARNING_THRESHOLD)
					return TextKeys.Learning;

				if (impedance <= IMPEDANCE_THRESHOLD)
					return TextKeys.ImpedanceValueFormat;

				return TextKeys.High;
			}

			// Null lets the binding fall back to the target property's default.
			return null;
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <exception cref="NotSupportedException">Cannot convert back a key to an actual impedance value</exception>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back a key to an actual impedance value");
		}

		#endregion
	}
}
