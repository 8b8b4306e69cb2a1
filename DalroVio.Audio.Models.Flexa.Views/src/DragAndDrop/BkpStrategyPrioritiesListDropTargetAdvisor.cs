/*
 * Handles drops onto a list of backup strategy priorities so that a dragged priority can be moved
 * to another position. When the drag enters an item, the dragged item's PriorityIndex is compared
 * with the hovered item's to set that item's above or below highlight flag. Leaving or dropping
 * clears those flags, and a drop calls PlacePriority on the dragged view model with the target's
 * index. The dragged view model is read from the data object under the key "Data", which is the
 * key the priority drag source writes.
 */
using Caliburn.Micro;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;
using System.Windows;
using Armonia.UI.Shell;

namespace DalroVio.Audio.Models.Flexa.Views.DragAndDrop
{
	public class BkpStrategyPrioritiesListDropTargetAdvisor : IDropTargetAdvisor
	{
		private static BkpStrategyPrioritiesListDropTargetAdvisor m_instance;

		public bool ApplyMouseOffset => true;

		public bool ClipVisualFeedbackToBounds => false;

		/// <summary>
		/// Created on first access; the private constructor leaves this property as the only way to
		/// get an instance.
		/// </summary>
		public static BkpStrategyPrioritiesListDropTargetAdvisor Instance { get { return m_instance ?? (m_instance = new BkpStrategyPrioritiesListDropTargetAdvisor()); } }

        private BkpStrategyPrioritiesListDropTargetAdvisor()
		{
		}

		public bool IsValidDataObject(IDataObject obj)
		{
			return obj.GetData("Data") is BackupStrategyPriorityViewModel;
		}

		public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
		{
            // Hit-tests the drop position to find the element under the pointer, whose DataContext
            // is the priority being dropped on. Drops anywhere else are ignored.
            if (dropTarget.InputHitTest(point) is not FrameworkElement dataContextProvider)
            {
                return;
            }

			if (dataContextProvider.DataContext is not BackupStrategyPriorityViewModel curPriorityViewModel)
			{
				return;
			}

			// The flags are cleared before the payload check, so the highlight set on drag enter
			// goes away even when the payload is not a priority.
			curPriorityViewModel.IsDraggingOverFromAbove = false;
            curPriorityViewModel.IsDraggingOverFromBelow = false;

            if (obj.GetData("Data") is not BackupStrategyPriorityViewModel draggedPriorityViewModel)
            {
                return;
            }

			draggedPriorityViewModel.PlacePriority(curPriorityViewModel.PriorityIndex);
        }

		public UIElement GetVisualFeedback(IDataObject obj)
		{
			return null;
		}

		public UIElement GetTopContainer()
		{
			if (IoC.Get<IShell>().MainSystemPane is not IViewAware aware)
			{
				return null;
			}

			// Returns the AdornerDecorator inside the main system pane's view, or null when the
			// pane is not view-aware or its view is not a UIElement.
			return aware.GetView() is UIElement element ? VisualTreeHelper.FindChild<System.Windows.Documents.AdornerDecorator>(element) : null;
		}

		public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
		{
			return DragDropEffects.Move;
		}

		public void OnDragOver(UIElement dropTarget, DragEventArgs e)
		{
		}

		public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
		{
			if (e.OriginalSource is not FrameworkElement dataContextProvider)
			{
				return;
			}

			if (dataContextProvider.DataContext is not BackupStrategyPriorityViewModel curPriorityViewModel)
			{
				return;
			}

			if (e.Data.GetData("Data") is not BackupStrategyPriorityViewModel draggedPriorityViewModel)
			{
				return;
			}

			int oldIdx = draggedPriorityViewModel.PriorityIndex;
            int newIdx = curPriorityViewModel.PriorityIndex;

            // Example: dragging index 1 over index 3 gives newIdx > oldIdx, so the target shows
            // the from-above marker, while dragging it over index 0 shows from-below. Hovering
            // over the dragged item itself sets neither flag.
            if (newIdx == oldIdx) return;
            if (newIdx > oldIdx)
            {
                curPriorityViewModel.IsDraggingOverFromAbove = true;
                curPriorityViewModel.IsDraggingOverFromBelow = false;
            }
            else
            {
                curPriorityViewModel.IsDraggingOverFromAbove = false;
                curPriorityViewModel.IsDraggingOverFromBelow = true;
            }
		}

		public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
		{
			if (e.OriginalSource is not FrameworkElement dataContextProvider)
			{
				return;
			}

			if (dataContextProvider.DataContext is not BackupStrategyPriorityViewModel curPriorityViewModel)
			{
				return;
			}

			curPriorityViewModel.IsDraggingOverFromAbove = false;
			curPriorityViewModel.IsDraggingOverFromBelow = false;
		}
	}
}
