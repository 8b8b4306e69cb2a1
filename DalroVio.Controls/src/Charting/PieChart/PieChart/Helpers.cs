using System;
using System.Windows;
using System.Windows.Media;

namespace DalroVio.Controls.Charting.PieChart.PieChart
{
	/// <summary>
	/// Visual tree lookups used by the legend converters.
	/// </summary>
	public static class Helpers
	{
		/// <summary>
		/// The nearest element of <paramref name="type"/> (or derived from it) among
		/// <paramref name="element"/> and its visual ancestors; null when there is none.
		/// </summary>
		public static FrameworkElement FindElementOfTypeUp(DependencyObject element, Type type)
		{
			while (element != null)
			{
				if (type.IsInstanceOfType(element))
				{
					return element as FrameworkElement;
				}

				element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
			}

			return null;
		}
	}
}
