/*
 * Turns a legend TextBlock into the value it shows. The item comes from the TextBlock's Tag, and
 * the Legend is found by walking up through the ListBoxItem and its ItemsControl. The item
 * property named by the legend's PlottedProperty is read through TypeDescriptor, and its value is
 * returned unformatted.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Controls.Charting.PieChart.PieChart
{
	[ValueConversion(typeof(object), typeof(string))]
	public class LegendConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var tempTextBlock = (TextBlock) value;
			object o          = tempTextBlock.Tag;

			var listBoxItem       = Helpers.FindElementOfTypeUp(tempTextBlock, typeof(ListBoxItem));
			var dependencyObject  = ItemsControl.ItemsControlFromItemContainer(listBoxItem);
			var legend            = (Legend)Helpers.FindElementOfTypeUp(dependencyObject, typeof(Legend));
			var plottedProperties = TypeDescriptor.GetProperties(o);
			// The property collection's indexer yields null for a name the item lacks, so
			// PlottedProperty must name a property of every legend item.
			var val               = plottedProperties[legend.PlottedProperty].GetValue(o);

			return val;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
