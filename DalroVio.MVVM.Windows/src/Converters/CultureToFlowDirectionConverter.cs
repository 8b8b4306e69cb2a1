/*
 * Maps a CultureInfo to the WPF FlowDirection its script reads in, for use in bindings; one shared
 * instance is exposed through Default and is created lazily when the nested holder class is first
 * touched.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.MVVM.Windows.Converters
{
	public class CultureToFlowDirectionConverter : IValueConverter
	{
		private static class Instancer
		{
			internal static readonly CultureToFlowDirectionConverter _Instance = new CultureToFlowDirectionConverter();
		}

		public static CultureToFlowDirectionConverter Default => Instancer._Instance;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is CultureInfo cultureInfo)
			{
				return (cultureInfo.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);
			}
			// Any value that is not a CultureInfo, null included, leaves the target property
			// unchanged.
			return Binding.DoNothing;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Uanble to convert back a flow direction to the original culture");
		}
	}
}
