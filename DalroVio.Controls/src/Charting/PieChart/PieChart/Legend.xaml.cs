using System.Windows;

namespace DalroVio.Controls.Charting.PieChart.PieChart
{
	/// <summary>
	/// Legend of a <see cref="PieChartLayout"/>: one row a data item, with the colour of its slice and
	/// the value of the plotted property. The colour selector and the plotted property are inherited
	/// from the layout.
	/// </summary>
	public partial class Legend
	{
		public Legend()
		{
			InitializeComponent();
		}

		public IColorSelector ColorSelector
		{
			get { return PieChartLayout.GetColorSelector(this); }
		}

		public string PlottedProperty
		{
			get { return PieChartLayout.GetPlottedProperty(this); }
		}
	}
}
