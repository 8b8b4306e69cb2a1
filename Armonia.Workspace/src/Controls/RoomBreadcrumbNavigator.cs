/*
 * Provides a breadcrumb button for the rooms tree that opens a drop-down when clicked and exposes
 * commands to add a container, add a room or delete the selection. Deletion goes through two popup
 * flags, raised via INotifyPropertyChanged, that the template binds to. It stays pending until
 * ConfirmDelete or StopDelete is called, or until the delete is refused. While the drop-down is
 * open, the arrow keys walk the tree in the same name-sorted, filtered order used for display. A
 * container's IsChecked acts as its expanded state: Left clears it and Right sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Workspace.Converters;
using Armonia.Workspace.ViewModels;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Windows.Input;

namespace Armonia.Workspace.Controls
{
	using ICommand = System.Windows.Input.ICommand;

	public class RoomBreadcrumbNavigator: Button, INotifyPropertyChanged
	{
		public static readonly DependencyProperty NavigatorProperty;
		public static readonly DependencyProperty IsDropDownOpenProperty;

		public ICommand AddRoomContainer { get; private set; }
		public ICommand DeleteSelected { get; private set; }
		public ICommand AddNew { get; private set; }

		/// <summary>
		/// Backing fields for the two popup flags. They change only through the private setters,
		/// which raise PropertyChanged.
		/// </summary>
		private bool m_deleteItemShowPopup;
		private bool m_cannotDeleteItemShowPopup;


		static RoomBreadcrumbNavigator()
		{
			NavigatorProperty = DependencyProperty.Register("Navigator", typeof (RoomsNavigator), typeof (RoomBreadcrumbNavigator), new PropertyMetadata(null));
			IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof (bool), typeof (RoomBreadcrumbNavigator), new PropertyMetadata(false));
			DefaultStyleKeyProperty.OverrideMetadata(typeof (RoomBreadcrumbNavigator), new FrameworkPropertyMetadata(typeof (RoomBreadcrumbNavigator)));
		}

		public RoomBreadcrumbNavigator()
		{
			AddRoomContainer = new DelegateCommand(onAddRoomContainer);
			DeleteSelected = new DelegateCommand(onDeleteSelected);
			AddNew = new DelegateCommand(onAddNew);
		}

		private void onAddRoomContainer()
		{
			Navigator.AddRoomContainer();
		}

		/// <summary>
		/// The only remaining room cannot be deleted, and neither can any container that holds every remaining room.
		/// An empty container is deleted at once. Anything else waits for ConfirmDelete.
		/// </summary>
		private void onDeleteSelected()
		{
			// Counts rooms at every depth. Containers are excluded, so a tree of empty containers
			// counts as zero rooms.
			var rooms = Navigator.RoomsManager.GetDeepEnumerable().OfType<Room>().ToList();

			var selectedRoom = Navigator.SelectedItem as Room;
			var selectedRoomContainer = Navigator.SelectedItem as RoomContainer;

			if (rooms.Count == 1 && selectedRoom != null)
			{
				CannotDeleteItemShowPopup = true;
				return;
			}
			// The Count > 0 guard matters because All returns true on an empty list. Without it,
			// every container would be refused when no rooms exist.
			if (selectedRoomContainer != null && rooms.Count > 0)
			{
				// Walks up from each room. If the selected container is an ancestor of every
				// room, deleting it would remove the last room.
				var holdsEveryRoom = rooms.All(room =>
				{
					for (var parentContainer = room.Parent; parentContainer != null; parentContainer = parentContainer.Parent)
					{
						if (parentContainer == selectedRoomContainer)
						{
							return true;
						}
					}
					return false;
				});
				if (holdsEveryRoom)
				{
					CannotDeleteItemShowPopup = true;
					return;
				}
			}

			// A container with no descendants at all is deleted without asking. A room or a
			// non-empty container goes to the confirm popup.
			if (selectedRoomContainer != null && selectedRoomContainer.GetDeepEnumerable().Cast<object>().Any() == false)
			{
				Navigator.DeleteItem();
			}
			else
			{
				DeleteItemShowPopup = true;				
			}
		}
						
		private void onAddNew()
		{
			Navigator.AddRoom();			
		}

		/// <summary>
		/// Deletes whatever is selected at confirm time, which may differ from the selection that
		/// raised the popup.
		/// </summary>
		public void ConfirmDelete()
		{
			Navigator.DeleteItem();
			DeleteItemShowPopup = false;
		}
		
		public void CloseCannotDeleteItemPopup()
		{
			CannotDeleteItemShowPopup = false;
		}

		public void StopDelete()
		{
			DeleteItemShowPopup = false;
		}

		/// <summary>
		/// Opening the drop-down dismisses both delete popups.
		/// </summary>
		public void OnDropDownOpened()
		{
			CannotDeleteItemShowPopup = false;
			DeleteItemShowPopup = false;
		}

		/// <summary>
		/// Lists containers first and rooms after them, each group sorted by name, with each
		/// container followed depth-first by its own ordered descendants. Descendants and rooms are
		/// kept only when ContainsItemFiltered passes, but containers at the top level are always
		/// yielded. Example: top-level items B (room), A (container holding room C) and Z
		/// (container) come out as A, C, Z, B.
		/// </summary>
		private static IEnumerable<BaseRoom> getDeepOrderedRooms(IEnumerable<BaseRoom> items, string filter)
		{
			var orderedByName = items.OrderBy(item => item.Name).ToList();

			foreach (var baseRoom in orderedByName.OfType<RoomContainer>())
			{
				yield return baseRoom;
				foreach (var child in getDeepOrderedRooms(baseRoom.GetItems().OfType<BaseRoom>(), filter))
				{
					if (BreadcrumbFilterToRoomVisibilityMultiConverter.ContainsItemFiltered(child, filter))
					{
						yield return child;
					}
				}
			}

			foreach (var child in orderedByName.OfType<Room>())
			{
				if (BreadcrumbFilterToRoomVisibilityMultiConverter.ContainsItemFiltered(child, filter))
				{
					yield return child;
				}
			}

		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
#pragma warning disable RECS0083
			// hack to avoid catching the key event
			var tb = e.OriginalSource as TextBox;
			// An editable TextBox keeps its keys, so typing is not swallowed by the navigation
			// below.
			if (tb != null && tb.IsReadOnly == false)
			{
				return;
			}
#pragma warning restore RECS0083

			// Every other key is marked handled here, even if nothing below acts on it.
			e.Handled = true;

			

			if (IsDropDownOpen == false || Navigator == null)
			{
				return;
			}

			// Items without a parent are not navigated.
			if (Navigator.SelectedItem == null || Navigator.SelectedItem.Parent == null)
			{
				return;
			}

			var orderedItems = getDeepOrderedRooms(Navigator.RoomsManager.GetItems().OfType<BaseRoom>(), Navigator.Filter).ToList();
			var parent = Navigator.SelectedItem.Parent;
		   
			// An item counts as visible when every ancestor container up to the root is checked. A
			// container whose parent is the RoomsManager always passes, and its own IsChecked is
			// not considered. A room is visible if it is under a checked X inside a checked Y, but
			// not if Y is unchecked.
			Func<  BaseRoom,  bool> check = item =>
			{
				var baseRoom = item as RoomContainer;
				if (baseRoom != null)
				{
					var baseRoomParent = baseRoom.Parent as RoomsManager;
					baseRoom = baseRoom.Parent as RoomContainer;
					var test = baseRoomParent != null || (baseRoom != null && baseRoom.IsChecked);
					while (baseRoom != null && test)
					{
						test = baseRoom.IsChecked;
						baseRoom = baseRoom.Parent as RoomContainer;
					}
					return test;
				}

				var room = item as Room;
				if (room != null)
				{
					var roomContainer = room.Parent as RoomContainer;
					
					var test = true;
					while (roomContainer != null && test)
					{
						test = roomContainer.IsChecked;
						roomContainer = roomContainer.Parent as RoomContainer;
					}
					return test;
				}
				return true;
			};

			// If the selection is missing from the ordered list, TakeWhile keeps the whole list
			// and this yields the last visible item.
			var previousRoomInOrdered = orderedItems.TakeWhile(item => item != Navigator.SelectedItem).LastOrDefault(check);
			// If the selection is missing, SkipWhile leaves nothing and this is null.
			var nextRoomInOrdered = orderedItems.SkipWhile(item => item != Navigator.SelectedItem).Skip(1).FirstOrDefault(check);
			var selectedAsroomContainer = Navigator.SelectedItem as RoomContainer;

			if (e.Key == Key.Delete)
			{
				onDeleteSelected();
			}
			else if (e.Key == Key.Left)
			{
				// Left first collapses an expanded container. Only after that does it move to the
				// parent, and never up to the RoomsManager.
				if (selectedAsroomContainer != null && selectedAsroomContainer.IsChecked)
				{
					selectedAsroomContainer.IsChecked = false;
				}
				else if (parent != null && (parent is RoomsManager == false))
				{
					Navigator.SelectItem(parent);
				}
			}
			else if (e.Key == Key.Up)
			{
				if (previousRoomInOrdered != null)
				{
					// Walks up setting IsChecked on unchecked ancestors, stopping at the first one
					// already checked, before selecting the target.
					var testParent = previousRoomInOrdered.Parent as RoomContainer;
					while (testParent != null && testParent.IsChecked == false)
					{
						testParent.IsChecked = true;
						testParent = testParent.Parent as RoomContainer;
					}

					Navigator.SelectItem(previousRoomInOrdered);
				}
			}
			else if (e.Key == Key.Down || e.Key == Key.Right)
			{
				// Right on a collapsed container only expands it. Down always moves to the next
				// visible item.
				if (selectedAsroomContainer != null && e.Key == Key.Right && selectedAsroomContainer.IsChecked == false)
				{
					selectedAsroomContainer.IsChecked = true;
				}
				else if (nextRoomInOrdered != null)
				{
					var testParent = nextRoomInOrdered.Parent as RoomContainer;
					while (testParent != null && testParent.IsChecked == false)
					{
						testParent.IsChecked = true;
						testParent = testParent.Parent as RoomContainer;
					}

					Navigator.SelectItem(nextRoomInOrdered);
				}					
			}
		}

		public RoomsNavigator Navigator
		{
			get { return (RoomsNavigator) GetValue(NavigatorProperty); }
			set { SetValue(NavigatorProperty, value); }
		}

		public bool IsDropDownOpen
		{
			get { return (bool) GetValue(IsDropDownOpenProperty); }
			set { SetValue(IsDropDownOpenProperty, value); }
		}

		protected override void OnClick()
		{
			base.OnClick();
			// Opens the drop-down after the base click handling, which raises Click and runs
			// Command.
			this.IsDropDownOpen = true;
		}

		/// <summary>
		/// Gets a value indicating whether popup for deleting the item should be displayed
		/// </summary>
		public bool DeleteItemShowPopup
		{
			get { return m_deleteItemShowPopup; }
			private set
			{
				// Raises PropertyChanged only when the value actually changes.
				if (m_deleteItemShowPopup == value) return;
				m_deleteItemShowPopup = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether popup for not being able to delete the item should be displayed
		/// </summary>
		public bool CannotDeleteItemShowPopup
		{
			get { return m_cannotDeleteItemShowPopup; }
			private set
			{
				if (m_cannotDeleteItemShowPopup == value) return;
				m_cannotDeleteItemShowPopup = value;
				OnPropertyChanged();
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
