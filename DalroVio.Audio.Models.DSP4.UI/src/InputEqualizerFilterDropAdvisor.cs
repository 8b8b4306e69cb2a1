using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Controls.Charting;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;

namespace DalroVio.Audio.Models.DSP4.UI
{
	/// <summary>
	/// Drop target on the equalizer plot. A dropped shelf shape adds a filter to the enclosing
	/// layer control.
	/// </summary>
	public class InputEqualizerFilterDropAdvisor : IDropTargetAdvisor
	{
		private readonly UIElement m_Container;

		/// <summary>
		/// Shift the visual feedback so that the mouse is positioned the same offset into the feedback as the feedback is offset into the original element. 
		/// </summary>
		public bool ApplyMouseOffset
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returning false causes the visual feedback to show above other elements; otherwise it is confined to the drop target bounds.
		/// </summary>
		public bool ClipVisualFeedbackToBounds
		{
            get
            {
                // False lets the feedback draw above other elements, so it is not clipped to the
                // plot's bounds.
                return false;
            }
        }

		/// <summary>
		/// Initialize the <see cref="InputEqualizerFilterDropAdvisor"/>
		/// </summary>
		/// <param name="container">The top container that owns the drop target.</param>
		public InputEqualizerFilterDropAdvisor(UIElement container)
		{
			m_Container = container;
		}

		/// <summary>
		/// Returns whether the data stored in obj is valid for the current drop target.
		/// </summary>
		/// <param name="obj">The object being dropped on the target.</param>
		public bool IsValidDataObject(IDataObject obj)
		{
			// Data from other sources may lack the key or hold another type. The "as" cast turns
			// both cases into a rejection instead of an exception.
			FrameworkElement obtained = obj.GetData("FrameworkElement") as FrameworkElement;
			if (obtained != null)
			{
				if (obtained.DataContext != null && obtained.DataContext is DualRaisedCosineShelfType)
				{
					return obtained.DataContext is DualRaisedCosineShelfType;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the possible effects a drop should use.
		/// </summary>
		/// <param name="dropTarget">The element the item is being dropped on.</param>
		/// <param name="e">The event args of the DragEnter or DragOver event.</param>
		public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
		{
			// Gives the same accept or reject result as IsValidDataObject, so the cursor feedback
			// matches what the drop will accept.
			FrameworkElement obtained = e.Data.GetData("FrameworkElement") as FrameworkElement;
			if (obtained != null)
			{
				if (obtained.DataContext != null && obtained.DataContext is DualRaisedCosineShelfType)
				{
					return DragDropEffects.Move;
				}
			}
			return DragDropEffects.None;
		}

		/// <summary>
		/// Performs custom processing for the DragOver event.
		/// </summary>
		/// <param name="dropTarget">The element the item is being dropped on.</param>
		/// <param name="e">The event args of the DragEnter or DragOver event.</param>
		public void OnDragOver(UIElement dropTarget, DragEventArgs e)
		{
		}

		/// <summary>
		/// Performs custom processing for the DragEnter event.
		/// </summary>
		/// <param name="dropTarget">The element the item is being dropped on.</param>
		/// <param name="e">The event args of the DragEnter or DragOver event.</param>
		public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
		{
		}

		/// <summary>
		/// Performs custom processing for the DragLeave event.
		/// </summary>
		/// <param name="dropTarget">The element the item is being dropped on.</param>
		/// <param name="e">The event args of the DragEnter or DragOver event.</param>
		public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
		{
		}

		/// <summary>
		/// Performs custom processing for the Drop event.
		/// </summary>
		/// <param name="obj">The object being dropped.</param>
		/// <param name="point">The point relative to the drop target where the drop occurred.</param>
		/// <param name="dropTarget">The element the item is being dropped on.</param>
		public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
		{
			//Exit if the element being dragged has no data-context
			FrameworkElement element = (FrameworkElement)obj.GetData("FrameworkElement");
			// Needs m_Container to be a FrameworkElement so the enclosing
			// InputEqualizerLayerControl can be found by walking up the tree. If none is found,
			// the drop does nothing.
			if (element.DataContext != null && element.DataContext is DualRaisedCosineShelfType && m_Container is FrameworkElement)
			{
				InputEqualizerLayerControl layerControl = DalroVio.Windows.VisualTreeHelper.FindParent<InputEqualizerLayerControl>(m_Container);
				if (layerControl != null)
				{
					Plot2DPanel panel = DalroVio.Windows.VisualTreeHelper.FindChild<Plot2DPanel>(layerControl);
					Point position = default(Point);
					// The drag position is in panel pixels and is converted to plot coordinates.
					// If there is no plot panel or no recorded position, the filter is placed at
					// (1000, 0).
					Point pt = (panel != null && DragDropManager.TryGetLastDragPosition(panel, out position)) ? panel.TransformToPlotSpace(position) : new Point(1000, 0);

					layerControl.AddFilter((DualRaisedCosineShelfType)element.DataContext, pt);
				}
			}
		}

		/// <summary>
		/// Returns a visual representation of the item being dragged. Will only be used if uses adorners is set to true.
		/// </summary>
		/// <param name="obj">The object being dropped.</param>
		public UIElement GetVisualFeedback(IDataObject obj)
		{
			UIElement fe = obj.GetData("FrameworkElement") as UIElement;

			if (fe != null)
			{
				// Size is read through reflection by property name. This throws if the dragged
				// element's type has no ActualWidth or ActualHeight.
				PropertyInfo propWidth = fe.GetType().GetProperty("ActualWidth");
				PropertyInfo propHeight = fe.GetType().GetProperty("ActualHeight");

				Rectangle r = new Rectangle();
				r.Width = (double)propWidth.GetValue(fe, null);
				r.Height = (double)propHeight.GetValue(fe, null);
				// The VisualBrush shows the live element at half opacity. The rectangle is not
				// hit-testable, so it does not block hit tests on the drop target under the
				// pointer.
				r.Fill = new VisualBrush(fe);
				r.Opacity = 0.5;
				r.IsHitTestVisible = false;
				return r;
			}
			return null;
		}

		/// <summary>
		/// Gets the top container that owns the elements that can be dragged.
		/// </summary>
		public UIElement GetTopContainer()
		{
			return m_Container;
		}
	}
}
