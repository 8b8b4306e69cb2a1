/*
 * Picks the separator for lists of numbers so it can't be confused with the decimal separator of
 * the given culture or provider.
 */
using System;
using System.Globalization;

namespace DalroVio.Utilities
{
	public class FormatHelper
	{
		/// <summary>
		/// This method return the numeric object list separator character,
		/// is used when formatting list of object into a string.
		/// </summary>
		/// <param name="provider">The format provider.</param>
		public static char GetNumericListSeparator(IFormatProvider provider)
		{
			var listSeparator = ',';
			var numberFormatInfo = NumberFormatInfo.GetInstance(provider);

			// For example, a culture whose decimal separator is "," gets ';', while one that uses
			// "." keeps ','. An empty decimal separator keeps ','.
			if (numberFormatInfo.NumberDecimalSeparator.Length > 0 && listSeparator == numberFormatInfo.NumberDecimalSeparator[0])
			{
				listSeparator = ';';
			}

			return listSeparator;
		}
	}
}
