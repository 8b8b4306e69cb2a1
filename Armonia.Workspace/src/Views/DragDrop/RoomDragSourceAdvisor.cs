/*
 * Supplies drag-source behaviour for room items, allowing only moves. A room can be dragged only
 * if it has a parent and the shell is not locking user interaction. When a drag starts, the room
 * is packaged under "SelectedItem", along with a half-transparent snapshot rectangle under
 * "VisualFeedback". The top container comes from the workspace view's visual tree, and finishing a
 * drag clears the cursor override.
 */
using Caliburn.Micro;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Controls.DragDrop;
using DalroVio.Controls.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Windows;

namespace Armonia.Workspace.Views.DragDrop
{
	public class RoomDragSourceAdvisor : IDragSourceAdvisor
	{
		public const string PREVIEW_ELEMENT_KEY = "RoomDragSourceAdvisor";

		public DragDropEffects SupportedEffects
		{
			get
			{
				return DragDropEffects.Move;
			}
		}

		public DataObject GetDataObject(UIElement element)
		{
			FrameworkElement frameworkElement = element as FrameworkElement;
			if (frameworkElement == null || frameworkElement.DataContext == null || !(frameworkElement.DataContext is BaseRoom))
			{
				return null;
			}
			BaseRoom baseRoom = frameworkElement.DataContext as BaseRoom;
			// Refuses the drag unless an ItemsControl ancestor has this exact advisor instance
			// attached, so rooms under other advisors don't start a drag here.
			if (DalroVio.Windows.VisualTreeHelper.FindParent<ItemsControl>(frameworkElement, (ItemsControl box) => box.GetValue(DragDropManager.DragSourceAdvisorProperty) == this, -1) == null || baseRoom == null)
			{
				return null;
			}

			DataObject dataObject = new DataObject("SelectedItem", baseRoom);
			// The snapshot source is the nearest ancestor tagged with the same key text as
			// PREVIEW_ELEMENT_KEY.
			FrameworkElement frameworkElement2 = DalroVio.Windows.VisualTreeHelper.FindParent<FrameworkElement>(frameworkElement, (FrameworkElement x) => DragDropManager.GetDragDropPreviewSourceElementForKey(x) == "RoomDragSourceAdvisor", -1);
			// Without such an ancestor, the dragged element itself is snapshotted.
			frameworkElement2 = (frameworkElement2 ?? frameworkElement);
			ImageBrush imageBrush = frameworkElement2.ToImageBrush();
			imageBrush.Stretch = Stretch.Fill;
			// The rectangle takes the source's rendered size and limits, and it ignores hit
			// testing so the mouse still reaches drop targets underneath.
			Shape value = new Rectangle
			{
				MinWidth = frameworkElement2.MinWidth,
				MinHeight = frameworkElement2.MinHeight,
				Width = frameworkElement2.ActualWidth,
				Height = frameworkElement2.ActualHeight,
				MaxHeight = frameworkElement2.MaxHeight,
				MaxWidth = frameworkElement2.MaxWidth,
				Fill = imageBrush,
				Opacity = 0.5,
				IsHitTestVisible = false
			};
			dataObject.SetData("VisualFeedback", value);
			return dataObject;
		}

		public void FinishDrag(UIElement element, DragDropEffects effects)
		{
			// Resets the cursor whatever effect the drop produced.
			Mouse.OverrideCursor = null;
		}

		public bool IsDraggable(UIElement element)
		{
			if (!IoC.Get<UI.Shell.IShell>().LockUserInteraction)
			{
				FrameworkElement frameworkElement = element as FrameworkElement;
				if (frameworkElement != null)
				{
					BaseRoom baseRoom = frameworkElement.DataContext as BaseRoom;
					if (baseRoom != null && baseRoom.Parent != null)
					{
						return true;
					}
				}
			}
			return false;
		}

		public UIElement GetTopContainer()
		{
			Armonia.Workspace.ViewModels.Workspace workspace = IoC.Get<Armonia.Workspace.ViewModels.Workspace>();
			// Returns the first AdornerDecorator found in the workspace view.
			return DalroVio.Windows.VisualTreeHelper.FindChild<AdornerDecorator>((UIElement)workspace.GetView(null), null, -1);
		}
	}
}
