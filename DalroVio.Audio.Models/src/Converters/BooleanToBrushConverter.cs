namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Data;

	/// <summary>
	/// Converts a boolean to a <see cref="Brush"/> specified or predefined ones and vice versa.
	/// </summary>
	[ValueConversion(typeof(Boolean), typeof(Brush))]
	public class BooleanToBrushConverter : IValueConverter
	{
		private static class Instancer
		{
			internal static readonly BooleanToBrushConverter _Instance = new BooleanToBrushConverter();
		}

		/// <summary>
		/// Gets the default instance of the converter.
		/// </summary>
		/// <value>The default instance.</value>
		public static BooleanToBrushConverter Default { get { return Instancer._Instance; } }

		#region IValueConverter Members

		/// <summary>
		/// Converts a boolean to a specified brush or to <see cref="Brushes.Green"/> if true and <see cref="Brushes.Red"/> if false.
		/// </summary>
		/// <param name="value">The boolean.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The converter parameter containing a <see cref="Brush"/> array containing the value if true and then the other if false.</param>
		/// <param name="culture">The culture.</param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var brushes = parameter as Brush[];

			// With an array of two or more brushes the first means true and the last means false;
			// a shorter array uses green and red.
			if (brushes != null && brushes.Length >= 2)
			{
				// A non-boolean value throws on this cast.
				if (!(Boolean)value)
					return brushes.Last();

				return brushes.First();
			}

			if (!(Boolean)value)
				return Brushes.Red;

			return Brushes.Green;
		}

		/// <summary>
		/// Converts a brush to a boolean based on a specified brush array or based on predefined brushes.
		/// </summary>
		/// <param name="value">The brush.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The converter parameter containing a <see cref="Brush"/> array containing the value if true and then the other if false.</param>
		/// <param name="culture">The culture.</param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var brushes = parameter as Brush[];
			var brush = value as Brush;

			// The comparison is by reference, so only the same brush instance converts back to
			// true.
			if (brushes == null || brushes.Length < 2)
				return brush == Brushes.Green;

			// Any brush other than the first one, including null, converts to false.
			return brush == brushes[0];
		}

		#endregion
	}
}
