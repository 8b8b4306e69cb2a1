/*
 * Maps a legend item to a background Color value, not a Brush: Transparent for a MissingAssetClass
 * placeholder and WhiteSmoke for anything else, null included. ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Controls.Charting.PieChart.Data;

namespace DalroVio.Controls.Charting.PieChart.PieChart
{
	internal class LegendSelectedConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is MissingAssetClass ? Colors.Transparent : Colors.WhiteSmoke;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
