/*
 * Control that holds one Plot2D through the Plot dependency property, which can be set by the
 * constructor or by binding. The static constructor makes its default style come from the theme
 * style keyed on this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.Charting
{
	public class PlotController : Control
	{
		static PlotController()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PlotController), new FrameworkPropertyMetadata(typeof(PlotController)));
		}
		public PlotController()
		{
		}
		public PlotController(Plot2D plot)
			: this()
		{
			this.Plot = plot;
		}


		public static readonly DependencyProperty PlotProperty =
			DependencyProperty.Register("Plot", typeof(Plot2D), typeof(PlotController), new UIPropertyMetadata(null, OnPlotPropertyChanged));
		private static void OnPlotPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
		}
		public Plot2D Plot
		{
			get { return (Plot2D)GetValue(PlotProperty); }
			set { SetValue(PlotProperty, value); }
		}
	}
}
