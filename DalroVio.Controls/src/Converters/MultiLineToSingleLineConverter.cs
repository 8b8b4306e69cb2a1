using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
	/// <summary>
	/// Converter for replacing the line-breaks with spaces in multi-line text values.
	/// </summary>
	[ValueConversion(typeof(string),typeof(object))]
	public class MultiLineToSingleLineConverter : IValueConverter
	{
		public static MultiLineToSingleLineConverter Default => Instancer._Instance;

        private static class Instancer
        {
			internal static readonly MultiLineToSingleLineConverter _Instance = new MultiLineToSingleLineConverter();
        }

		/// <summary>
		/// Converts multi-line text value into a single line text.
		/// </summary>
		/// <remarks>Returns the source value without change if the given <see cref="string"/> is not multi-line.</remarks>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null, empty and non-string values pass through unchanged.
			if (value is string lOriginalText && !string.IsNullOrEmpty(lOriginalText))
			{
				var lNewLineSymbol = Environment.NewLine;
				var lPosition = lOriginalText.IndexOf(lNewLineSymbol);
				// Stops only when IndexOf returns -1, so a line break at index 0 is also left in
				// place and ends the loop.
				while (lPosition > 0)
				{
					var lLine1 = lOriginalText.Substring(0, lPosition);
					var lLine2 = lOriginalText.Substring(lPosition + lNewLineSymbol.Length, lOriginalText.Length - (lPosition + lNewLineSymbol.Length));
					// A space is added only when the first line does not already end in one and
					// text follows the break; "a" + newline + "b" becomes "a b".
					lOriginalText = $"{lLine1}{(lLine1[lLine1.Length - 1].Equals(' ') || lLine2.Length is 0 ? string.Empty : " ")}{lLine2}";
					// Searching again from one position before keeps finding breaks after the join
					// has shortened the text.
					lPosition = lOriginalText.IndexOf(lNewLineSymbol, lPosition - 1);
				}
				return lOriginalText;
			}
			return value;
		}

		/// <summary>
		/// Unimplemented.
		/// </summary>
		/// <exception cref="System.NotSupportedException">Always.</exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Unable to convert back a single-line text to a multi-line text");
		}
	}
}
