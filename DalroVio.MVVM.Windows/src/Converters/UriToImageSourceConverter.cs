/*
 * Turns a Uri or string into an ImageSource with one shared ImageSourceConverter. When the value
 * is null or can't be converted, it falls back to the converter parameter, which may be an
 * ImageSource, a string or a Uri.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.MVVM.Windows.Converters
{
	[ValueConversion(typeof(Uri), typeof(ImageSource), ParameterType = typeof(string))]
	[ValueConversion(typeof(Uri), typeof(ImageSource), ParameterType = typeof(ImageSource))]
	public class UriToImageSourceConverter : IValueConverter
	{
		#region Fields (1)

		static readonly ImageSourceConverter m_TypeConverter = new ImageSourceConverter();

		#endregion Fields

		#region Nested Types

		static class Instancer
		{
			#region Fields

			/// <summary>
			/// Held in a nested class so Default always returns this same instance; other instances
			/// can still be created with new.
			/// </summary>
			internal static readonly UriToImageSourceConverter _Instance = new UriToImageSourceConverter();

			#endregion Fields
		}

		#endregion Nested Types

		#region IValueConverter Members (2)
		#region Methods (2)

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if ( value != null )
			{
				try
				{
					// Any conversion failure is swallowed, so a bad path shows the fallback
					// instead of throwing into the binding.
					return m_TypeConverter.ConvertFrom(value);
				}
				catch ( Exception )
				{
				}
			}

			// If the parameter is also missing or can't be converted, Binding.DoNothing leaves the
			// target's current value untouched.
			return GetFallbackValue(parameter) ?? Binding.DoNothing;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion Methods
		#endregion IValueConverter Members

		#region Properties (1)

		public static UriToImageSourceConverter Default
		{
			get { return Instancer._Instance; }
		}

		#endregion Properties

		#region Methods (1)

		// Static Methods (1) 

		static ImageSource GetFallbackValue(object value)
		{
			try
			{
				if ( value is ImageSource )
				{
					return (ImageSource)value;
				}
				if ( value is string || value is Uri )
				{
					return (ImageSource)m_TypeConverter.ConvertFrom(value);
				}
			}
			catch ( Exception )
			{
			}

			return null;
		}

		#endregion Methods
	}
}
