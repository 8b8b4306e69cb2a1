/*
 * Starts drags of backup strategy priority items, and an element is draggable only when its
 * DataContext is a BackupStrategyPriorityViewModel. The data object carries that view model under
 * "Data" and a half-transparent snapshot of the element under "VisualFeedback". The "Data" key is
 * the one the priorities list drop target reads back on enter and drop. When the drag ends, any
 * cursor override is cleared.
 */
using Caliburn.Micro;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Controls.DragDrop;
using DalroVio.Controls.Extensions;
using DalroVio.Windows;
using System.Windows;
using System.Windows.Input;
using Armonia.UI.Shell;

namespace DalroVio.Audio.Models.Flexa.Views.DragAndDrop
{
	public class BkpStrategyPriorityDragSourceAdvisor : IDragSourceAdvisor
	{
		public const string PREVIEW_ELEMENT_KEY = "BkpStrategyPriorityDragSourceAdvisor";

		private static BkpStrategyPriorityDragSourceAdvisor m_instance;

		public DragDropEffects SupportedEffects => DragDropEffects.Move;

		public static BkpStrategyPriorityDragSourceAdvisor Instance { get { return m_instance ?? (m_instance = new BkpStrategyPriorityDragSourceAdvisor()); } }

        private BkpStrategyPriorityDragSourceAdvisor()
		{
		}

		public DataObject GetDataObject(UIElement dragSource)
		{
            if (dragSource is not FrameworkElement dataContextProvider)
            {
                return null;
            }

            if (dataContextProvider.DataContext is not BackupStrategyPriorityViewModel priorityViewModel)
            {
                return null;
            }

			// Looks up the parent chain for a FrameworkElement whose DragDropManager
			// preview-source key equals PREVIEW_ELEMENT_KEY and snapshots that element, so the
			// preview can show a container rather than just the grabbed element. If none is found,
			// the grabbed element is used.
			dataContextProvider = VisualTreeHelper.FindParent<FrameworkElement>(dataContextProvider, x => DragDropManager.GetDragDropPreviewSourceElementForKey(x) == PREVIEW_ELEMENT_KEY) ?? dataContextProvider;

			var dataobj = new DataObject("Data", priorityViewModel);
			// The snapshot brush is stretched to fill the rectangle, so it always covers the
			// rectangle's whole area.
			var brush = dataContextProvider.ToImageBrush();
			brush.Stretch = System.Windows.Media.Stretch.Fill;
			// The rectangle takes the element's current rendered size plus its min and max limits,
			// and it is kept out of hit testing.
			var rectangle = new System.Windows.Shapes.Rectangle
			{
				MinWidth = dataContextProvider.MinWidth,
				MinHeight = dataContextProvider.MinHeight,
				Width = dataContextProvider.ActualWidth,
				Height = dataContextProvider.ActualHeight,
				MaxHeight = dataContextProvider.MaxHeight,
				MaxWidth = dataContextProvider.MaxWidth,
				Fill = brush,
				Opacity = 0.5,
				IsHitTestVisible = false
			};

			dataobj.SetData("VisualFeedback", rectangle);

			return dataobj;
		}

		public void FinishDrag(UIElement dragSource, DragDropEffects effects)
		{
			// Resets the cursor override once the drag ends, whatever effect the drag produced.
			Mouse.OverrideCursor = null;
		}

		public bool IsDraggable(UIElement dragSource)
		{
			if (dragSource is not FrameworkElement dataContextProvider)
			{
				return false;
			}

			return dataContextProvider.DataContext is BackupStrategyPriorityViewModel;
		}

		public UIElement GetTopContainer()
        {
			if (IoC.Get<IShell>().MainSystemPane is not IViewAware aware)
			{
				return null;
			}

			return aware.GetView() is UIElement element ? VisualTreeHelper.FindChild<System.Windows.Documents.AdornerDecorator>(element) : null;
		}
	}
}
