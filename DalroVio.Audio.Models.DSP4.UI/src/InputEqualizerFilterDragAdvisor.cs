using System.Windows;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Controls.DragDrop;

namespace DalroVio.Audio.Models.DSP4.UI
{
	/// <summary>
	/// Drag source for the raised-cosine shelf shapes. Only elements whose DataContext is a
	/// DualRaisedCosineShelfType can be dragged.
	/// </summary>
	public class InputEqualizerFilterDragAdvisor : IDragSourceAdvisor
	{
		private readonly UIElement m_Container;

		/// <summary>
		/// Gets the UIElement that is the drag source. This property must be implemented for FindVisualChildUnderPoint example from http://support.microsoft.com/kb/913431.
		/// </summary>
		public UIElement SourceUI { get; set; }

		/// <summary>
		/// Returns the effect of drag and drop.
		/// </summary>
		public DragDropEffects SupportedEffects
		{
			get
			{
				// Move is the only effect offered. The drop advisor also reports only Move or
				// None.
				return DragDropEffects.Move;
			}
		}

		/// <summary>
		/// Initialize the <see cref="InputEqualizerFilterDragAdvisor"/>
		/// </summary>
		/// <param name="container">The top container that owns the draggable elements.</param>
		public InputEqualizerFilterDragAdvisor(UIElement container)
		{
			m_Container = container;
		}

		/// <summary>
		/// Gets the data to transfer.
		/// </summary>
		/// <param name="element">The element selected for dragging.</param>
		public DataObject GetDataObject(UIElement element)
		{
			// The element itself travels under the "FrameworkElement" key. The drop advisor reads
			// that key to get both the shelf type and the drag visual.
			if (element is FrameworkElement fe && fe.DataContext != null && fe.DataContext is DualRaisedCosineShelfType)
			{
				return new DataObject("FrameworkElement", fe);
			}
			// Returns null for elements that IsDraggable would reject, so no drag data exists for
			// them.
			return null;
		}

		/// <summary>
		/// Performs additional processing after the drag/drop operation has completed. This method is called once even if multiple elements were dragged.
		/// </summary>
		/// <param name="element">The element selected for dragging.</param>
		/// <param name="effects">Specifies how the data source or target should process the original data.</param>
		public void FinishDrag(UIElement element, DragDropEffects effects)
		{
		}

		/// <summary>
		/// Returns whether the specified source element can be dragged.
		/// </summary>
		/// <param name="element">The element selected for dragging.</param>
		public bool IsDraggable(UIElement element)
		{
			if (element is FrameworkElement fe && fe.DataContext != null && fe.DataContext is DualRaisedCosineShelfType)
			{
				return true;
			}
			return false;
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
