/*
 * A rubber-band panel for the design add, zones and controls states that renames the selected
 * entities and steps a single selected speaker-side entity to the previous or next entity of the
 * same type, across speaker rooms. While active, it listens to the selected amplifiers, speakers
 * and global collections. Each change re-evaluates whether the panel is enabled and shows the name
 * shared by all valid entities, or an empty string when the names differ. Editing
 * SpeakerFriendlyName marks the name as changed, and Apply writes it to every valid entity.
 * Navigation combines the ordered ContentControls of the right-hand designer box with a cached
 * list of rooms that hold entities of the selected type.
 */
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Collections;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Workspace.States.Design;
using Armonia.Workspace.States;
using Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub;
using Armonia.Workspace.Views;
using DalroVio.Controls.Extensions;
using DalroVio.Controls.Interfaces;
using ISourceEntity = DalroVio.Audio.Entities.SourceEntities.ISourceEntity;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;

namespace Armonia.Workspace.ViewModels.RubberBand.Config
{
    public class Name : BaseRubberBand
    {
        #region Fields
        private bool m_canEditNames;
        private bool m_isSelectedItems;
        private bool m_isSelectedOneValidEntity;
        private string m_speakerFriendlyName;
        /// <summary>
        /// Set by the SpeakerFriendlyName setter and cleared by checkStringName, so Apply writes
        /// names only after an edit made since the last refresh.
        /// </summary>
        private bool m_nameIsChanged;
        /// <summary>
        /// Rooms from RoomsManager, in its order, that contain at least one item of the single
        /// selected entity's type. It is rebuilt only when the selected speakers change and exactly
        /// one valid entity is among them, and ChangeEntity indexes into it to find the adjacent
        /// room.
        /// </summary>
        private readonly ThreadSafeObservableCollection<Room> m_allSpeakerRooms;
        private bool m_isDisabledPrevButton;
        private bool m_isDisabledNextButton;
        #endregion Fields

        #region Properties
        /// <summary>
        /// When true, Apply gives every entity after the first a " (n)" suffix with a 1-based
        /// position. The constructor turns it on.
        /// </summary>
        public bool IsProgressiveIndexEnable { get; set; }

        [InClipboardAttribute]
        public string SpeakerFriendlyName
        {
            get => m_speakerFriendlyName;
            set
            {
                if (m_speakerFriendlyName == value)
                {
                    return;
                }

                m_speakerFriendlyName = value;
                // Any assignment that changes the value sets the flag, including the one made by
                // checkStringName. That is why checkStringName clears the flag after assigning.
                m_nameIsChanged = true;
                NotifyOfPropertyChange();
            }
        }

        public bool IsSelectedItems
        {
            get => m_isSelectedItems;
            set
            {
                if (m_isSelectedItems == value)
                {
                    return;
                }

                m_isSelectedItems = value;
                NotifyOfPropertyChange();
            }
        }

        public bool CanEditNames
        {
            get => m_canEditNames;
            set
            {
                if (m_canEditNames == value)
                {
                    return;
                }

                m_canEditNames = value;
                NotifyOfPropertyChange();
            }
        }

        public bool IsSelectedOneValidEntity
        {
            get => m_isSelectedOneValidEntity;
            set
            {
                if (m_isSelectedOneValidEntity == value)
                {
                    return;
                }

                m_isSelectedOneValidEntity = value;
                NotifyOfPropertyChange();
            }
        }

        public bool IsDisabledPrevButton
        {
            get => m_isDisabledPrevButton;
            set
            {
                if (m_isDisabledPrevButton == value)
                {
                    return;
                }

                m_isDisabledPrevButton = value;
                NotifyOfPropertyChange();
            }
        }

        public bool IsDisabledNextButton
        {
            get => m_isDisabledNextButton;
            set
            {
                if (m_isDisabledNextButton == value)
                {
                    return;
                }

                m_isDisabledNextButton = value;
                NotifyOfPropertyChange();
            }
        }
        #endregion Properties

        #region Constructors
        public Name(BaseWorkspaceState parent) : base(parent)
        {
            IsProgressiveIndexEnable = true;
            // Takes the initial edit permission from the parent state's selection mode. This only
            // reads Parent, so it can run before the room list is created.
            updateCanEditNames();
            m_allSpeakerRooms = new ThreadSafeObservableCollection<Room>();
        }
        #endregion Constructors

        #region Event Handlers

        #region Protected Methods
        protected override void WorkspaceState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.WorkspaceState_PropertyChanged(sender, e);

            // nameof yields just "SelectionMode", so a SelectionMode change on any parent state
            // triggers the recompute, not only on DesignAdd.
            if (e.PropertyName == nameof(DesignAdd.SelectionMode))
            {
                updateCanEditNames();
            }
        }

        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.WorkspaceState_SelectedItemsChanged(sender, e);
            UpdateCanCopy();
            UpdateCanPaste();
            updateCanEditNames();
            var selectedItems = CurrentWorkspace.WorkspaceState.SelectedItems;
            var validItemsForSwitch = selectedItems.Where<object>(isValidEntityForSwitch).ToList();
            // True only when exactly one valid entity is selected and it is the only selected item
            // that is not a GPI. For example, one source entity plus a GPI gives 1 == 1, so true;
            // one source entity plus another non-GPI item that is not valid gives 1 vs 2, so
            // false.
            IsSelectedOneValidEntity = validItemsForSwitch.Count == 1 && validItemsForSwitch.Count == selectedItems.Count(i => i is not IGpi);
        }

        #endregion Protected Methods

        #region Private Methods
        private void SelectedSpeakers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsSelectedItems = checkEnableRb();
            checkStringName();
            var speakers = CurrentWorkspace.SelectedSpeakers.ToList();
            // Prev/next state is computed only for exactly one valid entity among the selected
            // speakers; any other count disables both buttons.
            if (speakers.Count(isValidEntityForSwitch) == 1)
            {
                var selectedEntity = speakers.First(isValidEntityForSwitch);
                m_allSpeakerRooms.Clear();
                foreach (var room in CurrentWorkspace.SpeakerRooms.RoomsManager.GetAllRooms())
                {
                    if (room.GetItems().OfType(selectedEntity.GetType()).Cast<object>().Any())
                    {
                        m_allSpeakerRooms.Add(room);
                    }
                }

                // The controls are the selected room's entities of this type, in display order.
                // Being first or last among them decides whether stepping must leave the room.
                var controls = getOrderedContentControlsOfType(selectedEntity.GetType());
                var selectedControl =  controls.FirstOrDefault(c => c.Content == selectedEntity);
                var currentRoomIndex = m_allSpeakerRooms.IndexOf(CurrentWorkspace.SpeakerRooms.SelectedRoom);
                // Prev is disabled only when the entity is the first control in its room and no
                // earlier room offers this type. For example, with rooms [A, B, C], B selected and
                // the entity first in B, Prev stays enabled because A (index 0) holds the type.
                IsDisabledPrevButton = controls.FirstOrDefault() == selectedControl && (m_allSpeakerRooms.FirstOrDefault() == CurrentWorkspace.SpeakerRooms.SelectedRoom || !prevRoomsHasEntitiesOfType(selectedEntity.GetType(), currentRoomIndex));
                IsDisabledNextButton = controls.LastOrDefault() == selectedControl && (m_allSpeakerRooms.LastOrDefault() == CurrentWorkspace.SpeakerRooms.SelectedRoom || !nextRoomsHasEntitiesOfType(selectedEntity.GetType(), currentRoomIndex));
            }
            else
            {
                IsDisabledPrevButton = true;
                IsDisabledNextButton = true;
            }
        }

        /// <summary>
        /// Scans the cached rooms from index - 1 down to 0 and stops at the first room holding an
        /// item of the type. With an index of 0 or -1 the loop never runs and the result is false.
        /// </summary>
        bool prevRoomsHasEntitiesOfType(Type type, int index)
        {
            for (int i = index - 1; i >= 0; i--)
            {
                if(m_allSpeakerRooms[i].GetItems().OfType(type).Cast<object>().Any())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans from index + 1 to the end. An index of -1, meaning the selected room is not
        /// cached, makes it scan every cached room.
        /// </summary>
        bool nextRoomsHasEntitiesOfType(Type type, int index)
        {
            for (int i = index + 1; i < m_allSpeakerRooms.Count; i++)
            {
                if (m_allSpeakerRooms[i].GetItems().OfType(type).Cast<object>().Any())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only source, physical and touch-panel entities take part in the single-entity check and
        /// in prev/next stepping.
        /// </summary>
        private static bool isValidEntityForSwitch(object entity)
        {
            return entity is ISourceEntity || entity is IPhysicalEntity || entity is ITouchPanelEntity;
        }

        private bool checkEnableRb()
        {
            var selectedItems = Parent.SelectedItems.ToList();
            // The panel is enabled when the selection is non-empty and holds at least one item
            // that is not a rack, group or graphic component. An empty selection gives false.
            return selectedItems.Any() && !selectedItems.All(x => x is IRack || x is IGroup || checkGraphicContent(x));
        }

        private void SelectedAmplifiers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsSelectedItems = checkEnableRb();
            checkStringName();
        }

        private bool checkGraphicContent(object x) =>x is IGraphicComponentEntity;

        /// <summary>
        /// Each handler is removed before it is added, so repeated activation never subscribes
        /// twice.
        /// </summary>
        private void attachEvents()
        {
            CurrentWorkspace.SelectedAmplifiers.CollectionChanged -= SelectedAmplifiers_CollectionChanged;
            CurrentWorkspace.SelectedAmplifiers.CollectionChanged += SelectedAmplifiers_CollectionChanged;

            CurrentWorkspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
            CurrentWorkspace.SelectedSpeakers.CollectionChanged += SelectedSpeakers_CollectionChanged;

            CurrentWorkspace.SelectedGlobal.CollectionChanged -= SelectedGlobal_CollectionChanged;
            CurrentWorkspace.SelectedGlobal.CollectionChanged += SelectedGlobal_CollectionChanged;
        }

        private void SelectedGlobal_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsSelectedItems = checkEnableRb();
            checkStringName();
        }

        private void checkStringName()
        {
            checkStringName(getAllValidEntities().ToList());
        }

        /// <summary>
        /// With no items the shown name is cleared. Otherwise the first item's name is shown only
        /// if all items share it. For example, "L","L" shows "L" and "L","R" shows "". The flag is
        /// reset after the assignment because the setter has just set it.
        /// </summary>
        private void checkStringName(IList<IEntity> items)
        {
            if (items.Count == 0)
            {
                SpeakerFriendlyName = "";
                return;
            }
            var firstItemName = items[0].Name;
            SpeakerFriendlyName = items.All(x => x.Name == firstItemName) ? firstItemName : "";
            m_nameIsChanged = false;
        }

        private void detachEvents()
        {
            CurrentWorkspace.SelectedAmplifiers.CollectionChanged -= SelectedAmplifiers_CollectionChanged;
            CurrentWorkspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
            CurrentWorkspace.SelectedGlobal.CollectionChanged -= SelectedGlobal_CollectionChanged;
        }

        private IEnumerable<IEntity> getAllValidEntities()
        {
            // Root entities of the GPIs assigned to selected physical speakers, deduplicated by
            // Id. They are excluded below so that renaming speakers does not rename their linked
            // roots.
            var linkedAmplifiers =
                CurrentWorkspace.SelectedSpeakers.OfType<IPhysicalEntity>()
                                .Where(p => p.AssignedGpi != null)
                                .Select(p => p.AssignedGpi.RootEntity)
                                .GroupBy(e => e.Id)
                                .Select(grp => grp.First())
                                .ToList();
            // Merges the three selections and keeps IEntity items that are not groups, racks,
            // graphic components or linked roots. Apply, ResetToDefault and checkStringName all
            // rely on this list.
            return CurrentWorkspace.SelectedAmplifiers.Merge(CurrentWorkspace.SelectedSpeakers).Merge(CurrentWorkspace.SelectedGlobal)
                                            .OfType<IEntity>()
                                            .Where(x => !(x is IGroup)
                                                        && !(x is IRack)
                                                        && !checkGraphicContent(x)
                                                        && !linkedAmplifiers.Contains(x));
        }

        /// <summary>
        /// DesignAdd and DesignZones allow editing only in manual selection mode, and
        /// DesignControls always allows it. Any other parent leaves CanEditNames at its previous
        /// value.
        /// </summary>
        private void updateCanEditNames()
        {
            if (Parent is DesignAdd designAdd)
            {
                CanEditNames = designAdd.SelectionMode == AssignMode.Manual;
                return;
            }
            if (Parent is DesignZones designZones)
                CanEditNames = designZones.SelectionMode == AssignMode.Manual;
            if (Parent is DesignControls)
            {
                CanEditNames = true;
            }
        }
        #endregion Private Methods
        #endregion Event Handlers

        #region Overridden Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                detachEvents();
            }

            base.Dispose(disposing);
        }

        protected override bool EvaluateCanCopy()
        {
            // Besides the base rule, copying needs at least one selected item in the parent state.
            return base.EvaluateCanCopy() && Parent.SelectedItems.Count > 0;
        }

        protected override bool EvaluateCanPaste()
        {
            return base.EvaluateCanPaste() && Parent.SelectedItems.Count > 0;
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            // Only the three design states host this panel.
            return state is DesignAdd || state is DesignZones || state is DesignControls;
        }

        /// <summary>
        /// Attaches the handlers first, then refreshes from the current selection, because no
        /// collection event fires for a selection that already exists.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            attachEvents();
            IsSelectedItems = checkEnableRb();
            checkStringName();
        }

        protected override void OnDeactivate(bool close)
        {
            detachEvents();
            base.OnDeactivate(close);
        }
        #endregion Overridden Methods

        #region Public methods
        /// <summary>
        /// Does nothing unless the name was edited since the last refresh. For example, with the
        /// name "Spk" and three items, the names become "Spk", "Spk (2)" and "Spk (3)". With an
        /// empty name they become "(1)", "(2)" and "(3)", the leading space trimmed away. With the
        /// index disabled, every item gets the trimmed name.
        /// </summary>
        public void Apply()
        {
            if (!m_nameIsChanged)
            {
                return;
            }
            var items = getAllValidEntities().ToList();
            var currentIndex = 0;
            foreach (var item in items)
            {
                var currentName = SpeakerFriendlyName;
                if (IsProgressiveIndexEnable)
                {
                    if (currentIndex > 0)
                    {
                        currentName += $" ({currentIndex + 1})";
                    }
                    else if (string.IsNullOrWhiteSpace(currentName))
                    {
                        currentName = $"(1)";
                    }
                }

                item.Name = currentName.Trim();
                currentIndex++;
            }
            // Re-evaluates the shown name from the written items and clears the flag. With
            // suffixes added the names differ, so the field shows "".
            checkStringName(items);
        }

        /// <summary>
        /// Clears the names of all valid entities whether or not the name was edited, then
        /// refreshes the shown name.
        /// </summary>
        public void ResetToDefault()
        {
            var items = getAllValidEntities().ToList();
            foreach (var item in items)
                item.Name = string.Empty;
            checkStringName(items);
        }

        public void ChangeEntity(bool next = false)
        {
            var selectedItems = CurrentWorkspace.SelectedSpeakers;
            var validItemsForSwitch = selectedItems.Where(isValidEntityForSwitch).Cast<IEntity>().ToList();
            // Stepping needs the selected speakers to be exactly one valid entity and nothing
            // else.
            if (validItemsForSwitch.Count != 1 || validItemsForSwitch.Count != selectedItems.Count)
            {
                return;
            }
            var selectedEntity = validItemsForSwitch.First();
            var allValidEntitis = CurrentWorkspace.GetAllEntities().Where(isValidEntityForSwitch).ToList();
            // With a single valid entity in the whole workspace there is nowhere to step.
            if (allValidEntitis.Count == 1)
            {
                return;
            }
            // The next entity must have exactly the same runtime type, because the controls and
            // rooms are filtered by this type.
            var type = selectedEntity.GetType();
            // Moves within the current room first; only at the room's edge does stepping go on to
            // the adjacent cached room.
            if (selectNextValidEntityInCurrentRoom(selectedEntity, next, type))
            {
                return;
            }

            var currentRoomIndex = m_allSpeakerRooms.IndexOf(CurrentWorkspace.SpeakerRooms.SelectedRoom);
            var nextRoomIndex = next ? currentRoomIndex + 1 : currentRoomIndex - 1;
            // For example, cached index 0 going previous gives -1, so Prev is disabled and nothing
            // is selected. Going next from 0 with three cached rooms gives 1, so both buttons are
            // enabled and stepping continues.
            IsDisabledPrevButton = nextRoomIndex < 0;
            IsDisabledNextButton = nextRoomIndex >= m_allSpeakerRooms.Count;
            if (IsDisabledPrevButton || IsDisabledNextButton)
            {
                return;
            }
            CurrentWorkspace.SpeakerRooms.UpdateRoomsToSelect(m_allSpeakerRooms[nextRoomIndex]);
            // A null entity makes the helper select the first control of the type when moving
            // forward, or the last when moving backward, among the controls of the now-selected
            // room.
            selectNextValidEntityInCurrentRoom(null, next, type);
        }

        /// <summary>
        /// Returns false when the entity is not among the room's controls, is alone there, or sits
        /// at the edge in the direction of travel; the caller then tries another room. For example,
        /// with 3 controls and the current one at index 2, next returns false and previous selects
        /// index 1.
        /// </summary>
        private bool selectNextValidEntityInCurrentRoom(IEntity selectedEntity, bool next, Type type)
        {
            var controls = getOrderedContentControlsOfType(type);

            if (controls.Count == 0)
            {
                return false;
            }

            var currentControl = controls.FirstOrDefault(c => c.Content == selectedEntity);
            var currentIndex = controls.IndexOf(currentControl);

            if ((selectedEntity != null) && (currentIndex == -1 || controls.Count <= 1 || (controls.First() == currentControl && !next) || (controls.Last() == currentControl && next)))
            {
                return false;
            }

            var newIndex = next ?
                (selectedEntity != null ? currentIndex + 1 : 0) :
                (selectedEntity != null ? currentIndex - 1 : controls.Count - 1);
            // Clearing first leaves the new entity as the only selected item, which keeps the
            // single-entity checks true after the step.
            CurrentWorkspace.WorkspaceState.ClearSelectedItems();
            CurrentWorkspace.WorkspaceState.SelectItem(controls[newIndex].Content);
            return true;
        }

        /// <summary>
        /// Keeps only the selected room's entities of the type that have a matching ContentControl
        /// in designerBoxEntitiesRight, then reorders them with SortItems against that box. The
        /// result is empty when the view is not a Workspace.
        /// </summary>
        private List<ContentControl> getOrderedContentControlsOfType(Type type)
        {
            var orderedControls = new List<ContentControl>();

            if (CurrentWorkspace.GetView() is Views.Workspace workspaceView)
            {
                var controls = new List<ContentControl>();
                controls.AddRange(workspaceView.designerBoxEntitiesRight.Items.OfType<ContentControl>());
                foreach (var entity in CurrentWorkspace.SpeakerRooms.SelectedRoom.GetItems().OfType(type).Cast<object>().ToList())
                {
                    var matchingControl = controls.FirstOrDefault(c => c.Content == entity);
                    if (matchingControl != null)
                    {
                        orderedControls.Add(matchingControl);
                    }
                }

                orderedControls = orderedControls.SortItems(workspaceView.designerBoxEntitiesRight).ToList();
            }
            return orderedControls;
        }

        /// <summary>
        /// Pending name edits are written before the items are cleared.
        /// </summary>
        public override void OnItemClearing()
        {
            Apply();
        }

        public void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Only the Enter key commits the name; other keys are ignored.
            if (!e.Key.Equals(Key.Enter))
                return;

            Apply();
        }
        #endregion Public methods
    }
}
