/*
 * Converts a legend element into the brush for its item. The item comes from the element's Tag,
 * and the Legend is found by walking up to the enclosing ListBoxItem and its ItemsControl. The
 * legend's colour selector then picks a brush using the item's position in the default collection
 * view of that ItemsControl's DataContext.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Charting.PieChart.PieChart
{
	[ValueConversion(typeof(object), typeof(Brush))]
	public class ColourConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var dobj = (FrameworkElement) value;

			var dc = dobj.Tag;

			var itemContainer = Helpers.FindElementOfTypeUp(dobj, typeof(ListBoxItem));
			var dependencyObject = ItemsControl.ItemsControlFromItemContainer(itemContainer);
			var legend = (Legend) Helpers.FindElementOfTypeUp(dependencyObject, typeof(Legend));

			var dependencyObjectParent = (FrameworkElement) dependencyObject;
			var view           = (CollectionView)CollectionViewSource.GetDefaultView(dependencyObjectParent.DataContext);
			// The index is taken from the default view, so the colour follows the item's position
			// as that view orders it.
			var index          = view.IndexOf(dc);

			// Black is the fallback when the legend has no colour selector.
			return legend.ColorSelector != null ? legend.ColorSelector.SelectBrush(dc, index) : System.Windows.Media.Brushes.Black;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
