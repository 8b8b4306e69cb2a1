/*
 * Builds a Rect at the origin sized to the image in the first bound value, scaled by an optional
 * second value. The shared instance is created on first access to Default.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
	[SuppressMessage("Design", "CA1064:Exceptions should be public")]
	[SuppressMessage("Design", "CA1010:Generic interface should also be implemented", Justification = "Not used")]
	public class ImageSourceToViewportMultiConverter : IMultiValueConverter
	{
		private static ImageSourceToViewportMultiConverter m_instance;

		public static ImageSourceToViewportMultiConverter Default => m_instance ?? (m_instance = new ImageSourceToViewportMultiConverter());

		private ImageSourceToViewportMultiConverter()
		{
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null || values.Length == 0)
			{
				return Binding.DoNothing;
			}

			if (!(values[0] is ImageSource src))
			{
				return Binding.DoNothing;
			}

			var scale = 1.0;
			// With no second value, or a null one, the scale stays 1.
			if (values.Length > 1 && values[1] != null)
			{
				// Parses with the current culture and ignores the result. A failed parse sets
				// scale to 0, which gives a zero-size Rect.
				double.TryParse(values[1].ToString(), out scale);
			}

			// For example, a 100 by 40 image with scale "1.5" gives Rect(0, 0, 150, 60).
			return new Rect(0, 0, src.Width * scale, src.Height * scale);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
