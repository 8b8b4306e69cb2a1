/*
 * Lets elements whose data context has a non-null Parameter be dragged as copies, wrapping the
 * element itself under the "FrameworkElement" format, and finds the container over which drag
 * visuals are drawn. IsDraggable and GetDataObject run the same check, so they agree on which
 * elements qualify.
 */
using Armonia.UI;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DalroVio.Audio.Extensions.OperatorView.Views.DragDrop
{
	public class OperatorDragSourceAdvisor : IDragSourceAdvisor
	{
		public UIElement SourceUI { get; set; }

		public DragDropEffects SupportedEffects
		{
			get
			{
				return DragDropEffects.Copy;
			}
		}

		public DataObject GetDataObject(UIElement element)
		{
			FrameworkElement frameworkElement = element as FrameworkElement;
			if (frameworkElement == null)
			{
				return null;
			}
			// This is resolved at runtime, so a null data context or one without a Parameter
			// member throws here instead of returning null.
			dynamic dataContext = frameworkElement.DataContext;
			if (dataContext.Parameter == null)
			{
				return null;
			}
			return new DataObject("FrameworkElement", frameworkElement);
		}

		public void FinishDrag(UIElement element, DragDropEffects effects)
		{
		}

		public bool IsDraggable(UIElement element)
		{
			FrameworkElement frameworkElement = element as FrameworkElement;
			if (frameworkElement == null)
			{
				return false;
			}
			dynamic dataContext = frameworkElement.DataContext;
			if (dataContext.Parameter == null)
			{
				return false;
			}
			return true;
		}

		public UIElement GetTopContainer()
		{
			UIElement result;
			try
			{
				IShell service = IoC.Get<IShell>();
				// When no pane is selected, the one OperatorView pane is selected; SingleOrDefault
				// throws if there are several, and the catch then returns null.
				if (((IViewAware)service.SelectedPane == null))
				{
					service.SelectedPane = service.Panes.SingleOrDefault((IShellPane s) => s.GetType() == typeof(ViewModels.OperatorView));
				}
				if (service.SelectedPane != null)
				{
					result = VisualTreeHelper.FindChild<AdornerDecorator>((UIElement)((IViewAware)IoC.Get<IShell>().SelectedPane).GetView(null), null, -1).Child;
				}
				else
				{
					result = null;
				}
			}
			catch (Exception)
			{
				// Any failure during the lookup gives null instead of propagating.
				result = null;
			}
			return result;
		}
	}
}
