using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Controls.Converters
{
	[ValueConversion(typeof(Boolean), typeof(string), ParameterType = typeof(string))]
	public class BooleanToKeyConverter : IValueConverter
	{
		/// <summary>
		///     Defines a static structure to guarantee a lazy inizialization as singleton
		/// </summary>
		private static class Instancer
		{
			/// <summary>
			///     The singleton intance
			/// </summary>
			internal static readonly BooleanToKeyConverter _Instance = new BooleanToKeyConverter();
		}

		/// <summary>
		///     Gets the default instance of this class
		/// </summary>
		public static BooleanToKeyConverter Default
		{
			get { return Instancer._Instance; }
		}

		/// <summary>
		///     Converts a boolean value to a specified string
		/// </summary>
		/// <param name="value"> </param>
		/// <param name="targetType"> </param>
		/// <param name="parameter"></param>
		/// <param name="culture"> </param>
		/// <returns> </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Non-boolean or null input gives null, not a key.
			if (value != null && value is Boolean)
			{
				//Validates the parameter
				string keyPrefix = parameter as string;
				if (string.IsNullOrEmpty(keyPrefix))
				{
					keyPrefix = string.Empty;
				}
				else
				{
					//Append a _ to the key
					keyPrefix = keyPrefix.ToUpper() + "_";
				}

				return keyPrefix + ((Boolean)value).ToString();
			}
			return null;
		}

		/// <summary>
		///     Not aimed to be implemented
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// <exception cref="NotSupportedException">
		///     The key doesn't contain any type information
		/// </exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The key cannot be turned back into a value because the prefix and its case are lost.
			throw new NotSupportedException("Cannot convert back a key to an actual " + typeof(Boolean).Name + " value");
		}
	}
}
