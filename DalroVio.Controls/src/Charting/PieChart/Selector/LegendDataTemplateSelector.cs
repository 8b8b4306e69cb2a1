/*
 * Picks a legend template by resource key looked up from the container: "NullTemplate" for
 * MissingAssetClass items, "ShowTemplate" for other AssetClass items, and no template for anything
 * else.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Charting.PieChart.Data;

namespace DalroVio.Controls.Charting.PieChart.Selector
{
	public class LegendDataTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (!(container is FrameworkElement c)) return null;
			if (!(item is AssetClass ac)) return null;

			// The exact type check means a subclass of MissingAssetClass gets ShowTemplate.
			var dataTemplate = ac.GetType() == typeof(MissingAssetClass) ? "NullTemplate" : "ShowTemplate";
			return c.FindResource(dataTemplate) as DataTemplate;
		}
	}
}
