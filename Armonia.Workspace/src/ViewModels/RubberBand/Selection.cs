/*
 * Backs a selection mode in which the user collects workspace items of one type, the TypeToSelect
 * of the SelectModeSelection parent, across speaker rooms. Items is seeded from the selected
 * speakers on activation and then follows the workspace selection events. While the selected room
 * changes those events are ignored; afterwards, the kept items present in the new room are
 * selected again. The result goes to the workspace through SelectionEntityDone, with Items on
 * completion or null on cancel.
 */
using Armonia.Workspace.States;
using Caliburn.Micro;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Extensions;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;

namespace Armonia.Workspace.ViewModels.RubberBand
{
    public class Selection : BaseRubberBand
    {
        #region Fields

        /// <summary>
        /// True between SelectedRoomChanging and SelectedRoomChanged, so selection changes caused
        /// by switching rooms do not alter Items.
        /// </summary>
        private bool m_ignoreSelectionChanged;

        private string m_selectionTitle;

        private string m_itemName;

        private int m_count;

        #endregion Fields

        public Selection(BaseWorkspaceState parent) : base(parent)
        {
            Items = new BindableCollection<object>();
        }

        #region Properties

        public string SelectionTitle
        {
            get { return m_selectionTitle; }
            private set
            {
                if (m_selectionTitle == value)
                    return;

                m_selectionTitle = value;
                NotifyOfPropertyChange(nameof(SelectionTitle));
            }
        }

        public string ItemName
        {
            get { return m_itemName; }
            private set
            {
                if (m_itemName == value)
                    return;

                m_itemName = value;
                NotifyOfPropertyChange(nameof(ItemName));
            }
        }

        public int Count
        {
            get { return m_count; }
            set
            {
                if (m_count == value)
                    return;

                m_count = value;
                NotifyOfPropertyChange(nameof(Count));
            }
        }

        public BindableCollection<object> Items { get; private set; }

        #endregion Properties

        #region Methods

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is SelectModeSelection;
        }

        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The casts to SelectModeSelection hold because the constructor rejects any other
            // parent.
            base.WorkspaceState_SelectedItemsChanged(sender, e);

            if (m_ignoreSelectionChanged)
                return;

            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                Items.AddRange(e.NewItems.OfType(((SelectModeSelection)Parent).TypeToSelect).Cast<object>());
            }

            // A deselected item is removed only if the selected room contains it; deselected items
            // outside that room stay in Items.
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (var item in e.OldItems.OfType(((SelectModeSelection)Parent).TypeToSelect))
                {
                    if (CurrentWorkspace.SpeakerRooms.SelectedRoom.ContainsItem(item))
                        Items.Remove(item);
                }
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            SelectionTitle = ((SelectModeSelection)Parent).SectionTitle;
            ItemName = ((SelectModeSelection)Parent).ItemName;

            // Cleared first, so a repeated activation does not pile earlier contents on top of the
            // current selection.
            Items.Clear();
            Items.AddRange(CurrentWorkspace.SelectedSpeakers.OfType(((SelectModeSelection)Parent).TypeToSelect).Cast<object>());

            // Subscribed on each activation and removed in OnDeactivate, so activations and
            // deactivations must pair up to avoid duplicate handlers.
            CurrentWorkspace.SpeakerRooms.SelectedRoomChanging += SpeakerRooms_SelectedRoomChanging;
            CurrentWorkspace.SpeakerRooms.SelectedRoomChanged += SpeakerRooms_SelectedRoomChanged;
        }

        private void SpeakerRooms_SelectedRoomChanging(object sender, System.EventArgs e)
        {
            m_ignoreSelectionChanged = true;
        }

        private void SpeakerRooms_SelectedRoomChanged(object sender, System.EventArgs e)
        {
            // SelectItem may raise SelectedItemsChanged, but the flag is still true, so that
            // handler returns without modifying Items during this loop.
            foreach (var item in Items)
            {
                if (CurrentWorkspace.SpeakerRooms.SelectedRoom.ContainsItem(item))
                    CurrentWorkspace.WorkspaceState.SelectItem(item);
            }

            // Reset only after re-selecting, so those SelectItem calls are not echoed back into
            // Items.
            m_ignoreSelectionChanged = false;
        }

        protected override void OnDeactivate(bool close)
        {
            CurrentWorkspace.SpeakerRooms.SelectedRoomChanging -= SpeakerRooms_SelectedRoomChanging;
            CurrentWorkspace.SpeakerRooms.SelectedRoomChanged -= SpeakerRooms_SelectedRoomChanged;
            base.OnDeactivate(close);
        }

        public void AssignmentDone()
        {
            CurrentWorkspace.SelectionEntityDone(Items);
        }

        public void CancelOperation()
        {
            // Passes null rather than Items, which AssignmentDone passes even when it is empty.
            CurrentWorkspace.SelectionEntityDone(null);
        }

        public void ResetAssignment()
        {
            // Empties Items before clearing the workspace selection.
            Items.Clear();
            CurrentWorkspace.ClearAllSelections();
        }

        #endregion Methods
    }
}
