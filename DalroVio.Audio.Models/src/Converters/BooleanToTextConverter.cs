namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	/// Converts a boolean to a <see cref="String"/> specified or predefined ones.
	/// </summary>
	[ValueConversion(typeof(Boolean), typeof(String))]
	public class BooleanToTextConverter : IValueConverter
	{
		private static class Instancer
		{
			internal static readonly BooleanToTextConverter _Instance = new BooleanToTextConverter();
		}

		/// <summary>
		/// Gets the default instance of the converter.
		/// </summary>
		/// <value>The default instance.</value>
		public static BooleanToTextConverter Default { get { return Instancer._Instance; } }

		#region IValueConverter Members

		/// <summary>
		/// Converts a boolean to a specified string or, when no strings are specified, to its own string representation.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The converter parameter containing a <see cref="String"/> array containing the value if true and then the other if false.</param>
		/// <param name="culture">The culture.</param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			String[] values = parameter as String[];

			// With no string array, the value's own text is shown, e.g. "True"; a null value
			// throws here.
			if (values == null)
				return value.ToString();

			// Last means false and first means true, so a one-element array shows the same text
			// for both.
			if (!(Boolean)value)
				return values.Last();

			return values.First();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The converter parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns></returns>
		/// <exception cref="NotSupportedException">Cannot convert back from custom string to bool</exception>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back from custom string to bool");
		}

		#endregion
	}
}
