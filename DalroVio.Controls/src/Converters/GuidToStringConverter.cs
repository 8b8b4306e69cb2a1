/*
 * Two-way converter between a Guid and its text; Default exposes one shared instance, and any
 * input it cannot handle yields Binding.DoNothing so the other side of the binding keeps its
 * current value.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
	public class GuidToStringConverter : IValueConverter
	{
		private static class Instancer
		{
			internal static readonly GuidToStringConverter _Instance = new GuidToStringConverter();
		}


		public static GuidToStringConverter Default
		{
			get
			{
				return Instancer._Instance;
			}
		}


		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only a boxed Guid is converted; null or a value of any other type falls through to
			// DoNothing.
			if (value != null && value is Guid)
			{
				return ((Guid)value).ToString();
			}

			return Binding.DoNothing;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				var textualRepresentation = value as string;

				if (string.IsNullOrEmpty(textualRepresentation) == false)
				{
					try
					{
						// The Guid constructor throws on text that is not in a recognised Guid
						// format, and the catch below absorbs that.
						return new Guid(textualRepresentation);
					}
					catch
					{
						// text that is not a valid Guid leaves the source unchanged
					}
				}
			}

			return Binding.DoNothing;
		}
	}
}
