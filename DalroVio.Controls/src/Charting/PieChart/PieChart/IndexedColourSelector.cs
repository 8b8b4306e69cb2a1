/*
 * Colour selector that picks from a settable brush array by item index, cycling through the array
 * when there are more items than brushes.
 */
using System.Windows;
using System.Windows.Media;

namespace DalroVio.Controls.Charting.PieChart.PieChart
{
	public class IndexedColourSelector : DependencyObject, IColorSelector
	{
		public static readonly DependencyProperty BrushesProperty =
			DependencyProperty.Register("BrushesProperty",
			                            typeof(Brush[]),
			                            typeof(IndexedColourSelector),
			                            new UIPropertyMetadata(null));

		public Brush[] Brushes
		{
			get	{ return (Brush[]) GetValue(BrushesProperty); }
			set	{ SetValue(BrushesProperty, value); }
		}

		#region IColorSelector Members

		public Brush SelectBrush(object item, int index)
		{
			// Black is returned for a null or empty array, so the modulo below never divides by
			// zero.
			if ((Brushes == null) ||
				(Brushes.Length == 0))
			{
				return System.Windows.Media.Brushes.Black;
			}

			// The index wraps with modulo: with 3 brushes, index 4 gets Brushes[1].
			return Brushes[index % Brushes.Length];
		}

		#endregion
	}
}
