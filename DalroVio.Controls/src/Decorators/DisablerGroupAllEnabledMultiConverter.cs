/*
 * Combines several bound values into one flag that is true only when none of the bool values is
 * false. A shared instance is exposed through Default.
 */
using System;
using System.Linq;
using System.Globalization;

using WPF = System.Windows;

namespace DalroVio.Controls.Decorators
{
	public class DisablerGroupAllEnabledMultiConverter : WPF.Data.IMultiValueConverter
	{
		public static DisablerGroupAllEnabledMultiConverter Default
		{
			// The instance lives in a nested class, so every caller gets the same converter.
			get	{ return Instancer._Instance; }
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Values that are not bool, such as unset values, are skipped. An empty array or one
			// with no bools yields true, and a null array leaves the target unchanged.
			if (values != null)
			{
				foreach (bool flag in values.OfType<bool>())
				{
					if (!flag)
						return false;
				}
				return true;
			}
			return System.Windows.Data.Binding.DoNothing;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// The converter is one-way only.
			throw new System.NotSupportedException("Unable to convert back a visibility value");
		}

		private static class Instancer
		{
			internal static readonly DisablerGroupAllEnabledMultiConverter _Instance = new DisablerGroupAllEnabledMultiConverter();
		}
	}
}
