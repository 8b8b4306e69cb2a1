/*
 * Lets the user drag a thumb to move a pivot point expressed in the controlled plot's data
 * coordinates. A mouse press records where the thumb was grabbed. Each drag step takes the mouse
 * position, subtracts that grab offset and adds CustomOffset, then maps the result back through
 * the plot's inverse transform and its scale providers. The result becomes Pivot, and subclasses
 * see pivot changes through OnPivotChanged.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace DalroVio.Controls.Charting
{
	public class PlotThumb : Thumb
	{
		public static readonly DependencyProperty PivotProperty = DependencyProperty.Register(
			"Pivot",
			typeof(Point),
			typeof(PlotThumb),
			new UIPropertyMetadata(default(Point), OnPivotPropertyChanged));
		private static void OnPivotPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			((PlotThumb)obj).OnPivotChanged((Point)e.OldValue, (Point)e.NewValue);
		}
		public Point Pivot
		{
			get { return (Point)GetValue(PivotProperty); }
			set { SetValue(PivotProperty, value); }
		}

		public static readonly DependencyProperty CustomOffsetProperty = DependencyProperty.Register(
			"CustomOffset",
			typeof(Vector),
			typeof(PlotThumb),
			new UIPropertyMetadata(default(Vector)));
		public Vector CustomOffset
		{
			get { return (Vector)GetValue(CustomOffsetProperty); }
			set { SetValue(CustomOffsetProperty, value); }
		}

		public static readonly DependencyProperty ControlledPlotProperty =
			DependencyProperty.Register("ControlledPlot", typeof(Plot2D), typeof(PlotThumb), new UIPropertyMetadata(null));
		public Plot2D ControlledPlot
		{
			get { return (Plot2D)GetValue(ControlledPlotProperty); }
			set { SetValue(ControlledPlotProperty, value); }
		}

		/// <summary>
		/// Mouse position minus the thumb centre at press time, in plot coordinates, so the pivot
		/// does not jump to the cursor. Example: a press at (105, 52) with the centre at (100, 50)
		/// stores (5, 2).
		/// </summary>
		private Vector m_Offset;

		public PlotThumb()
		{
			m_Offset = new Vector();

			this.DragDelta += OnDragDelta;
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			Plot2D plot = this.ControlledPlot;
			// TransformToVisual throws when the two elements share no visual ancestor, so the
			// offset is updated only when they do; otherwise the last stored offset stays.
			if (plot != null && FindCommonVisualAncestor(plot) != null)
			{
				Point mousePosition = Mouse.GetPosition(plot);
				Point thumbCenter = TransformToVisual(plot).Transform(new Point(DesiredSize.Width / 2f, DesiredSize.Height / 2f));
				m_Offset = mousePosition - thumbCenter;
			}

			e.Handled = true;
		}
		private void OnDragDelta(object sender, DragDeltaEventArgs e)
		{
			Plot2D plot = this.ControlledPlot;
			if (plot != null)
			{
				Point mousePosition = Mouse.GetPosition(plot);
				mousePosition = (mousePosition - m_Offset) + this.CustomOffset;
				GeneralTransform transform = plot.Transform.Inverse;
				// Inverse is null when the plot transform cannot be inverted, and Pivot then keeps
				// its value.
				if (transform != null)
				{
					this.SetValue(PivotProperty,
						ScaleHelper.AntiTransform(transform.Transform(mousePosition), plot.HorizontalScaleProvider, plot.VerticalScaleProvider));
				}
			}
			e.Handled = true;
		}

		protected virtual void OnPivotChanged(Point oldPivot, Point newPivot)
		{
		}
	}
}
