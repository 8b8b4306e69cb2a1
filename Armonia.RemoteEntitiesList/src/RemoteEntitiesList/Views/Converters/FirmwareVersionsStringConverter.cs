/*
 * Builds one display string for WPF data binding from a dictionary of string keys to string
 * values. A single entry shows only its value, while several entries show "key : value" pairs. A
 * shared instance is available through Default. Conversion is one-way.
 */
namespace Armonia.RemoteEntitiesList.Views.Converters
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Windows.Data;

	public class FirmwareVersionsStringConverter : IValueConverter
	{
		#region Static Fields

		private static class Instancer
		{
			#region Static Fields

			internal static readonly FirmwareVersionsStringConverter _Instance = new FirmwareVersionsStringConverter();

			#endregion
		}
		#endregion

		#region Static Properties

		public static FirmwareVersionsStringConverter Default
		{
			get { return FirmwareVersionsStringConverter.Instancer._Instance; }
		}

		#endregion

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				// The bound value must be a Dictionary<string, string>; any other type makes this
				// cast throw.
				Dictionary<string, string> dictionaryValue = (Dictionary<string, string>)value;
				if (dictionaryValue.Count > 0)
				{
					StringBuilder sb = new StringBuilder();
					if (dictionaryValue.Count > 1)
					{
						foreach (var item in dictionaryValue)
						{
							// For example, {"A":"1","B":"2"} gives "A : 1  B : 2  " in the
							// dictionary's enumeration order, with trailing spaces.
							sb.Append(string.Format("{0} : {1}  ", item.Key, item.Value));
						}
					}
					else
					{
						sb.Append(dictionaryValue.Values.ElementAt(0));
					}
					return sb.ToString();
				}

				// Binding.DoNothing leaves the target's current value unchanged, so empty or null
				// input keeps what is already shown.
				return System.Windows.Data.Binding.DoNothing;
			}

			return System.Windows.Data.Binding.DoNothing;
		}


		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}

		#endregion
	}
}
