/*
 * Keeps one side's room tree (a root manager holding folders and rooms) in step with a view. It
 * tracks the room whose entities are shown, wrapped for display in SelectedRoomItems, and the tree
 * node chosen, which may be a folder. Handlers on the tree's add, remove and reset events fall
 * back to the first room in the tree when the shown room goes away. Entities new to the audio
 * system go into the shown room when it is on their side; this is held off while the audio system
 * loads, and once loading ends or fails, a sweep places those not yet in any room. Commands in the
 * last region serve a view tree of both sides and pass each action to the navigator of the item's
 * side through Parent.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Collections.Advanced;
using System;
using System.Linq;
using System.Windows.Input;
using DalroVio.Windows.Input;
using DalroVio.Entities;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// One instance exists per RoomType; getNavigator finds the other side through Parent's
    /// AmpliRooms and SpeakerRooms.
    /// </summary>
    public class RoomsNavigator : DalroVio.BaseImplementations.PropertyChangedBase
    {
        private readonly AudioSystem m_audioSystem;
        /// <summary>
        /// True from AudioSystemLoading until AudioSystemLoaded or AudioSystemLoadFailed, so
        /// entities raised one by one during a load are skipped and handled by the sweep
        /// afterwards.
        /// </summary>
        private bool m_loadingAudioSystem;
        /// <summary>
        /// The room whose entities are shown, which differs from m_selectedItem when a folder or
        /// the root is chosen in the tree.
        /// </summary>
        private Room m_selectedRoom;
        private BaseRoom m_selectedItem;
        private readonly RoomType m_roomType;
        private string m_filter;
        private int m_pathLength;
        private bool m_collapsedMode;
        private string m_path;

        public RoomsManager RoomsManager { get; private set; }

        public Room SelectedRoom
        {
            get => m_selectedRoom;

            // Order matters: the Changing event sees the old room, Parent's selections are cleared
            // before the shown items switch, and Changed fires after the new source is in place.
            private set
            {
                if (value == m_selectedRoom)
                {
                    return;
                }

                OnSelectedRoomChanging();

                m_selectedRoom = value;

                Parent.ClearAllSelections();
                // A null room, or items not exposed as that collection type, leaves the wrapped
                // collection with a null source.
                SelectedRoomItems.SwitchSource(value?.GetItems() as IReadOnlyObservableCollection<IEntity>);

                // With no room, PathLength and Path keep their previous values.
                if (value != null)
                {
                    ComputePathLength();
                }
                OnSelectedRoomChanged();
                OnPropertyChanged(nameof(SelectedRoom));
            }
        }

        public BaseRoom SelectedItem
        {
            get => m_selectedItem;
            set
            {
                if (m_selectedItem == value)
                {
                    return;
                }

                m_selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public RoomType RoomType => m_roomType;

        public string Filter
        {
            get => m_filter;
            set
            {
                if (m_filter == value)
                {
                    return;
                }

                m_filter = value;
                OnPropertyChanged(nameof(Filter));
                // FilterCount is computed on each read, so it is raised together with Filter.
                OnPropertyChanged(nameof(FilterCount));
            }
        }

        public int FilterCount
        {
            // Gives int.MaxValue for an empty or whitespace filter, otherwise the number of
            // matching nodes from ContainsItemFiltered.
            get { return ContainsItemFiltered(RoomsManager, m_filter); }
        }

        public WrappedBindableCollection<IEntity, Armonia.Workspace.Controls.PositionAwareContentControl> SelectedRoomItems { get; private set; }

        public Workspace Parent { get; private set; }

        public int PathLength
        {
            get => m_pathLength;
            set
            {
                if (m_pathLength == value)
                {
                    return;
                }
                m_pathLength = value;
                OnPropertyChanged(nameof(PathLength));
            }
        }

        public bool CollapsedMode
        {
            get => m_collapsedMode;
            set
            {
                if (m_collapsedMode == value)
                {
                    return;
                }
                m_collapsedMode = value;
                OnPropertyChanged(nameof(CollapsedMode));
            }
        }

        public string Path
        {
            get => m_path;
            set {
                if (m_path == value)
                {
                    return;
                }

                m_path = value;
                OnPropertyChanged(nameof(Path));
            }
        }

        public event EventHandler<EventArgs> SelectedRoomChanging;

        public event EventHandler<EventArgs> SelectedRoomChanged;

        public RoomsNavigator(Workspace parent, RoomType roomType)
        {
            // Parent and SelectedRoomItems must exist before UpdateRoomsToSelect runs, because the
            // SelectedRoom setter calls Parent.ClearAllSelections and SwitchSource.
            Parent = parent;
            m_filter = string.Empty;
            m_roomType = roomType;

            RoomsManager = new WorkspaceRoomsManager(roomType, parent);
            RoomsManager.Reset += RoomsManager_Reset;

            SelectedRoomItems = new WrappedBindableCollection<IEntity, Armonia.Workspace.Controls.PositionAwareContentControl>(null, WorkspaceContentControlsWrapper.Instance);

            RoomsManager.SubChildAdded += RoomsManager_SubChildAdded;
            RoomsManager.SubChildRemoved += RoomsManager_SubChildRemoved;

            RoomsManager.ItemAdded += roomsManagerItemAdded;
            RoomsManager.ItemRemoved += roomsManagerOnItemRemoved;

            // Shows the first room in the tree, or none if the tree has no rooms.
            UpdateRoomsToSelect();

            m_selectedItem = SelectedRoom;

            m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;

            m_audioSystem.EntityAdded += AudioSystem_EntityAdded;

            var audioSystemManagementService = IoC.Get<IAudioSystemManagementService>();
            audioSystemManagementService.AudioSystemLoading += manage_AudioSystemLoading;
            audioSystemManagementService.AudioSystemLoaded += manage_AudioSystemLoaded;
            // A failed load goes to the same handler, so the flag is cleared and the sweep still
            // runs.
            audioSystemManagementService.AudioSystemLoadFailed += manage_AudioSystemLoaded;
        }

        private void roomsManagerOnItemRemoved(object sender, DalroVio.Events.EventArgsWrapper<RoomContainer> e)
        {
            // If the removed container holds the shown room, null is passed so UpdateRoomsToSelect
            // falls back to the first room left; otherwise the shown room stays.
            var newSelected = e.Value
                .GetDeepEnumerable().
                OfType<Room>()
                .Contains(SelectedRoom)
                ? null
                : SelectedRoom;
            UpdateRoomsToSelect(newSelected);
        }

        private void roomsManagerItemAdded(object sender, DalroVio.Events.EventArgsWrapper<RoomContainer> e)
        {
            UpdateRoomsToSelect(SelectedRoom);
        }

        private void manage_AudioSystemLoaded(object sender, EventArgs e)
        {
            m_loadingAudioSystem = false;

            // Entities already placed anywhere in the tree are left alone; every other entity of
            // the audio system goes through the same side check as a single added entity.
            var addedEntities = RoomsManager.GetDeepEnumerable().OfType<IEntity>().ToList();

            foreach (var entity in IoC.Get<IAudioPluginHost>().AudioSystem.Entities.Where(x => !addedEntities.Contains(x)))
            {
                tryAddEntityToFirstValidRoom(entity);
            }
        }

        private void manage_AudioSystemLoading(object sender, EventArgs e)
        {
            m_loadingAudioSystem = true;
        }

        private void RoomsManager_Reset(object sender, EventArgs e)
        {
            UpdateRoomsToSelect();
        }

        private void AudioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (m_loadingAudioSystem)
            {
                return;
            }

            tryAddEntityToFirstValidRoom(e.Entity);
        }

        private void RoomsManager_SubChildRemoved(BaseRoom sender, DalroVio.Events.EventArgsWrapper<Tuple<BaseRoom, object>> eventArgs)
        {
            // Only the removal of a room or folder matters here; a removed entity leaves the
            // selection as it is.
            if (eventArgs.Value.Item2 is BaseRoom childRoom)
            {
                var newSelectedRoom = SelectedRoom == childRoom || childRoom.GetDeepEnumerable().OfType<Room>().Contains(SelectedRoom)
                    ? null
                    : SelectedRoom;
                UpdateRoomsToSelect(newSelectedRoom);
            }
        }

        private void RoomsManager_SubChildAdded(BaseRoom sender, DalroVio.Events.EventArgsWrapper<Tuple<BaseRoom, object>> eventArgs)
        {
            UpdateRoomsToSelect(SelectedRoom);
        }

        /// <summary>
        /// Placement depends on the tree selection: a chosen room gets the new item as a sibling in
        /// its parent, a chosen folder or root takes it inside, and with nothing chosen only a
        /// folder is added, at the root.
        /// </summary>
        private void addItem(BaseRoom item)
        {
            var selectedItem = SelectedItem;
            if (selectedItem != null)
            {
                if (selectedItem is Room selectedRoom)
                {
                    selectedRoom.Parent?.AddItem(item);

                    if (selectedRoom.Parent is RoomContainer roomContainerOfSelectedRoom)
                    {
                        // Sets IsChecked on the folder that received the item, the same flag
                        // CollapseAll clears.
                        roomContainerOfSelectedRoom.IsChecked = true;
                    }
                }
                else
                {
                    selectedItem.AddItem(item);
                    if (selectedItem is RoomContainer roomContainer)
                    {
                        roomContainer.IsChecked = true;
                    }
                }
            }
            else
            {
                if (item is RoomContainer)
                {
                    RoomsManager.AddItem(item);
                }
            }

            // Re-sorts the siblings of the new item, if it got a parent, using the root's SortAz
            // setting.
            item.Parent?.ReorderItemsAz(RoomsManager.SortAz);
        }

        /// <summary>
        /// A one-element array so a tree view can bind to the root manager as its single top node.
        /// </summary>
        public BaseRoom[] Items => new[] { RoomsManager };

        /// <summary>
        /// Only the shown room is tried: a global entity is skipped, and an entity is added only
        /// when that room is on the entity's side; otherwise the entity is placed nowhere.
        /// </summary>
        private void tryAddEntityToFirstValidRoom(IEntity entity)
        {
            if (entity is IGlobable globable && globable.IsGlobal)
            {
                return;
            }

            var roomType = Workspace.IsSpeakerSide(entity)
                ? RoomType.Speaker
                : RoomType.Amp;

            var selectedRoom = SelectedRoom;

            if (selectedRoom?.RoomType == roomType)
            {
                selectedRoom.AddItem(entity);
            }
        }

        public void AddRoom()
        {
            // The name is made unique among rooms in the scope addItem will use, then the new room
            // becomes both the shown room and the tree selection.
            var newRoom = new Room(getNextAvailableName<Room>("Workspace {0}"), m_roomType);

            addItem(newRoom);
            SelectedRoom = newRoom;
            SelectedItem = newRoom;
        }


        /// <summary>
        /// Needs a shown room. The root (the ancestor with no parent) is left out. Example: room
        /// "Room A" in folder "F1" under the root gives 137 + 60 + 52 = 249, then + 20 + 52 = 321,
        /// with Path "F1/Room A".
        /// </summary>
        public void ComputePathLength()
        {

            PathLength = 137 + (m_selectedRoom.Name.Length * 10) + 52;
            Path = m_selectedRoom.Name;

            var room = m_selectedRoom.Parent;
            while (room?.Parent != null)
            {
                PathLength += (room.Name.Length * 10) + 52;
                Path = Path.Insert(0, room.Name + "/");
                room = room.Parent;
            }
        }

      

        public void AddRoomContainer()
        {
            var newContainer = new RoomContainer(getNextAvailableName<RoomContainer>("New Folder {0}"));

            addItem(newContainer);
        }

        /// <summary>
        /// The scope is the root when nothing is chosen, the parent of a chosen room, or else the
        /// chosen node. A room with no parent yields the pattern unformatted. Numbering starts at
        /// the count of T siblings plus one and climbs while taken: with "Workspace 1" and
        /// "Workspace 3", it tries 3, then returns "Workspace 4".
        /// </summary>
        private string getNextAvailableName<T>(string roomName) where T : BaseRoom
        {
            string newRoomName;
            BaseRoom selectedItem = null;
            if (SelectedItem == null)
            {
                selectedItem = RoomsManager;
            }
            else if (SelectedItem is Room)
            {
                selectedItem = ((Room)SelectedItem).Parent;
            }
            else
            {
                selectedItem = SelectedItem;
            }

            if (selectedItem == null)
            {
                return roomName;
            }

            var roomList = selectedItem.GetItems().OfType<T>().ToList();

            int index = roomList.Count;
            do
            {
                index++;
                newRoomName = string.Format(roomName, index);
            }
            while (roomList.Any(item => item.Name == newRoomName));
            return newRoomName;
        }

        public void CollapseAll()
        {
            // Collects the folders into a list first, then clears IsChecked on each.
            RoomsManager.GetDeepEnumerable().OfType<RoomContainer>().ToList().ForEach(x => x.IsChecked = false);
        }

        public void DeleteItem()
        {
            // Nothing chosen, or the root itself (which has no parent), means there is nothing to
            // delete.
            if (SelectedItem?.Parent == null)
            {
                return;
            }
            var selectedRoom = SelectedItem as Room;
            var selectedRoomContainer = SelectedItem as RoomContainer;

            // A room gives its own entities; a folder gives the entities of every room beneath it
            // at any depth.
            var entitiesList = selectedRoom?.GetItems().OfType<IEntity>().ToList() ??
                               selectedRoomContainer?.GetDeepEnumerable().OfType<Room>().SelectMany(x => x.GetItems().OfType<IEntity>()).ToList();

            if (entitiesList != null && entitiesList.Count > 0)
            {
                // The list is built before the call, so the busy operation works on its own copy
                // of the entities to remove.
                IoC.Get<IApplicationBusyManager>().DoAsyncBusyOperation(() => m_audioSystem.RemoveEntities(entitiesList));
            }

            // The remove events of the tree then move the shown room away if it was inside the
            // deleted node.
            SelectedItem.Parent.RemoveItem(SelectedItem);
        }

        public void SelectItem(BaseRoom selectedItem)
        {
            // Choosing a folder or the root changes only the tree selection; the shown room stays.
            SelectedItem = selectedItem;
            if (SelectedItem is Room selectedRoom)
            {
                SelectedRoom = selectedRoom;
            }
        }

        public void UpdateRoomsToSelect(Room room = null)
        {
            // A null argument, explicit or by default, means the first room found in the tree, or
            // none.
            SelectedRoom = room ?? RoomsManager.GetDeepEnumerable().OfType<Room>().FirstOrDefault();
            // The tree selection follows the shown room only when the node chosen has left the
            // tree; the root counts as still present.
            if (RoomsManager.GetDeepEnumerable().OfType<BaseRoom>().FirstOrDefault(x => x == SelectedItem) == null
                && !(SelectedItem is RoomsManager))
            {
                SelectedItem = SelectedRoom;
            }
        }

        /// <summary>
        /// An empty or whitespace filter returns int.MaxValue, even for a null container. A node
        /// whose name contains the filter, ignoring case, counts as 1 and its children are not
        /// visited. Otherwise the children's counts add up. Example: filter "amp" on folder "Stage"
        /// with rooms "Amp L", "Amp R" and "Mix" gives 2.
        /// </summary>
        public static int ContainsItemFiltered(BaseRoom container, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return int.MaxValue;
            }

            int found = 0;

            if (container == null)
            {
                return 0;
            }

            if (container.Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                return 1;
            }

            foreach (var item in container.GetItems().OfType<BaseRoom>())
            {
                found += ContainsItemFiltered(item, filter);
            }

            return found;
        }

        #region The view's tree (a desktop workspace's root rooms, both sides)

        private object m_currentSelectedItem;
        private ICommand m_addAmplifierRoomCommand;
        private ICommand m_addSpeakerRoomCommand;
        private ICommand m_addRoomContainerCommand;
        private ICommand m_deleteItemCommand;

        /// <summary>
        /// The item chosen in the view (a desktop workspace of <see cref="WorkspaceRoomsManager.WorkspaceList"/> or an
        /// item of its root rooms). A folder or room is selected in the rooms navigator of its side, so the column of
        /// that side shows the room chosen.
        /// </summary>
        public object CurrentSelectedItem
        {
            get => m_currentSelectedItem;
            set
            {
                if (m_currentSelectedItem == value)
                {
                    return;
                }

                // Only one view item carries IsSelected at a time: the old one is cleared before
                // the new one is set.
                if (m_currentSelectedItem is RoomsNavigatorItem oldItem)
                {
                    oldItem.IsSelected = false;
                }

                m_currentSelectedItem = value;

                if (value is RoomsNavigatorItem newItem)
                {
                    newItem.IsSelected = true;
                    if (newItem.Room != null)
                    {
                        // The node is chosen in the navigator of its own side, which also shows it
                        // when it is a room.
                        getNavigator(newItem.RoomType).SelectItem(newItem.Room);
                    }
                }

                OnPropertyChanged(nameof(CurrentSelectedItem));
            }
        }

        /// <summary>
        /// Adds a room on the amplifier side, beside the room (or into the folder) chosen there.
        /// </summary>
        public ICommand AddAmplifierRoomCommand => m_addAmplifierRoomCommand ?? (m_addAmplifierRoomCommand = new DelegateCommand(() => addRoom(Parent.AmpliRooms)));

        /// <summary>
        /// Adds a room on the speaker side, beside the room (or into the folder) chosen there.
        /// </summary>
        public ICommand AddSpeakerRoomCommand => m_addSpeakerRoomCommand ?? (m_addSpeakerRoomCommand = new DelegateCommand(() => addRoom(Parent.SpeakerRooms)));

        /// <summary>
        /// Adds a folder (a root of the tree) on the side of the current item (on this navigator's side when none is
        /// chosen).
        /// </summary>
        public ICommand AddRoomContainerCommand => m_addRoomContainerCommand ?? (m_addRoomContainerCommand = new DelegateCommand(addRoomContainer));

        private static void addRoom(RoomsNavigator navigator)
        {
            // A room cannot stand in the home folder itself: with the home or nothing chosen, the room goes beside the
            // room shown.
            if (navigator.SelectedItem == null || navigator.SelectedItem is RoomsManager)
            {
                // With no shown room, this clears the tree selection, and addItem then does not
                // place the new room.
                navigator.SelectItem(navigator.SelectedRoom);
            }

            navigator.AddRoom();
        }

        private void addRoomContainer()
        {
            var navigator = getCurrentNavigator();
            var selectedItem = navigator.SelectedItem;

            // The root is chosen so the new folder goes in at the top level; the previous
            // selection is restored afterwards.
            navigator.SelectItem(navigator.RoomsManager);
            navigator.AddRoomContainer();
            navigator.SelectItem(selectedItem);
        }

        /// <summary>
        /// Deletes the current folder or room (with the entities in it) from its side.
        /// </summary>
        public ICommand DeleteItemCommand => m_deleteItemCommand ?? (m_deleteItemCommand = new DelegateCommand(deleteCurrentItem));

        private void deleteCurrentItem()
        {
            if (!(CurrentSelectedItem is RoomsNavigatorItem item) || item.Room == null)
            {
                return;
            }

            var navigator = getNavigator(item.RoomType);
            // The view item is released before its node is deleted; the delete then runs on the
            // node's own side.
            CurrentSelectedItem = null;
            navigator.SelectItem(item.Room);
            navigator.DeleteItem();
        }

        private RoomsNavigator getCurrentNavigator()
        {
            // Falls back to this navigator when no view item is chosen.
            return CurrentSelectedItem is RoomsNavigatorItem item ? getNavigator(item.RoomType) : this;
        }

        private RoomsNavigator getNavigator(RoomType roomType)
        {
            if (roomType == m_roomType)
            {
                return this;
            }

            // Any type other than Amp that is not this navigator's own resolves to the speaker
            // side.
            return roomType == RoomType.Amp ? Parent.AmpliRooms : Parent.SpeakerRooms;
        }

        #endregion

        /// <summary>
        /// Raised before m_selectedRoom changes, so handlers still read the old room.
        /// </summary>
        protected virtual void OnSelectedRoomChanging()
        {
            SelectedRoomChanging?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSelectedRoomChanged()
        {
            SelectedRoomChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
