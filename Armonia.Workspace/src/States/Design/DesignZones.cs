/*
 * Workspace state for designing zones, limited by an ACL identifier. It tracks the item being
 * assigned and the assign mode. When the selected room changes in either the speaker or the
 * amplifier rooms, it saves that pair before the switch and restores it afterwards, then raises
 * ItemAssigned. Activation subscribes these room handlers and turns on subzone add/remove;
 * deactivation reverses both. The assign mode also decides which items may be dragged, moved or
 * unassigned.
 */
using Armonia.UI.OfflineObjFinder;
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Design;
using Caliburn.Micro;
using DalroVio.Audio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Globalization;
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace Armonia.Workspace.States.Design
{
    public class DesignZones : AclRestrictedWorkspaceState, IProvideAssignItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Snapshot of SelectionItem taken as a room starts changing; while it is null, a room
        /// change restores nothing.
        /// </summary>
        private object m_lastSelectionItem;

        /// <summary>
        /// Assign mode saved together with m_lastSelectionItem.
        /// </summary>
        private AssignMode m_lastSelectionMode;

        private object m_selectionItem;

        private AssignMode m_selectionMode;

        /// <summary>
        /// Raised by OnSelectionItem, with the current SelectionItem as its payload.
        /// </summary>
        public event EventHandler<EventArgsWrapper<object>> ItemAssigned;

        protected override string AclId
        {
            get
            {
                return "ARMONIA.PLUGINS.8640ea91-4c41-4348-9dfd-6b676da8d4bb.ZONES";
            }
        }

        public override bool CanSelectWsGraphicComponents
        {
            get
            {
                return true;
            }
        }

        public override bool LockRubberBand
        {
            get
            {
                return true;
            }
        }

        public override string Name
        {
            get
            {
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Design_Zones);
            }
        }

        public object SelectionItem
        {
            get
            {
                return m_selectionItem;
            }
            set
            {
                // The type is object, so == compares references: an equal but distinct instance
                // still counts as a change and raises PropertyChanged.
                if (m_selectionItem == value)
                {
                    return;
                }
                m_selectionItem = value;
                OnPropertyChanged("SelectionItem");
            }
        }

        public AssignMode SelectionMode
        {
            get
            {
                return m_selectionMode;
            }
            set
            {
                if (m_selectionMode == value)
                {
                    return;
                }
                m_selectionMode = value;
                OnPropertyChanged("SelectionMode");
            }
        }

        public override bool ShowsSourcesNavigator
        {
            get
            {
                return true;
            }
        }

        public override bool ShowsZonesNavigator
        {
            get
            {
                return true;
            }
        }

        public override bool ShowTopButtonBars
        {
            get
            {
                return true;
            }
        }

        public DesignZones(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        private void Rooms_SelectedRoomChanged(object sender, EventArgs e)
        {
            // Nothing was selected before the switch, so nothing is restored.
            if (m_lastSelectionItem == null)
            {
                return;
            }
            // The item is selected in the workspace state first, then the saved selection and mode
            // are restored. ItemAssigned is raised last, so listeners see the restored values.
            CurrentWorkspace.WorkspaceState.SelectItem(m_lastSelectionItem);
            SelectionItem = m_lastSelectionItem;
            SelectionMode = m_lastSelectionMode;
            OnSelectionItem();
        }

        private void Rooms_SelectedRoomChanging(object sender, EventArgs e)
        {
            // Overwritten on every room change, so a restore always uses the selection from just
            // before the latest switch.
            m_lastSelectionItem = SelectionItem;
            m_lastSelectionMode = SelectionMode;
        }

        protected override BaseRubberBand InitializeRubberBand()
        {
            return new Add(this);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // The speaker and amplifier room collections share the same two handlers, so a switch
            // in either one saves and restores the selection the same way.
            CurrentWorkspace.SpeakerRooms.SelectedRoomChanging += new EventHandler<EventArgs>(Rooms_SelectedRoomChanging);
            CurrentWorkspace.SpeakerRooms.SelectedRoomChanged += new EventHandler<EventArgs>(Rooms_SelectedRoomChanged);
            CurrentWorkspace.AmpliRooms.SelectedRoomChanging += new EventHandler<EventArgs>(Rooms_SelectedRoomChanging);
            CurrentWorkspace.AmpliRooms.SelectedRoomChanged += new EventHandler<EventArgs>(Rooms_SelectedRoomChanged);
            // Subzone add/remove stays enabled only while this state is active.
            SubZonesWorkaround.Instance.CanAddRemoveSubzones = true;
        }

        protected override void OnDeactivate(bool close)
        {
            // The flag is cleared and the handlers are detached before the base deactivation runs.
            // Removing a new delegate works because delegates compare by target and method.
            SubZonesWorkaround.Instance.CanAddRemoveSubzones = false;
            CurrentWorkspace.SpeakerRooms.SelectedRoomChanging -= new EventHandler<EventArgs>(Rooms_SelectedRoomChanging);
            CurrentWorkspace.SpeakerRooms.SelectedRoomChanged -= new EventHandler<EventArgs>(Rooms_SelectedRoomChanged);
            CurrentWorkspace.AmpliRooms.SelectedRoomChanging -= new EventHandler<EventArgs>(Rooms_SelectedRoomChanging);
            CurrentWorkspace.AmpliRooms.SelectedRoomChanged -= new EventHandler<EventArgs>(Rooms_SelectedRoomChanged);
            base.OnDeactivate(close);
        }

        protected virtual void OnSelectionItem()
        {
            // Copying the handler to a local first means an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            EventHandler<EventArgsWrapper<object>> itemAssigned = ItemAssigned;
            if (itemAssigned != null)
            {
                itemAssigned(this, new EventArgsWrapper<object>(SelectionItem));
            }
        }

        public void AddAmplifierImage()
        {
            // False targets the amplifier side; the speaker variants below pass true.
            CurrentWorkspace.AddImage(false);
        }

        public void AddAmplifierNote()
        {
            CurrentWorkspace.AddNote(false);
        }

        public void AddSpeakerImage()
        {
            CurrentWorkspace.AddImage(true);
        }

        public void AddSpeakerNote()
        {
            CurrentWorkspace.AddNote(true);
        }

        public void AddZone()
        {
            // The finder is resolved from the Caliburn.Micro IoC container on each call.
            IoC.Get<IOfflineObjectFinder>().AddZone(false);
        }

        public override bool CanDragItems(object itemToDrag)
        {
            // With no assign mode, any item except a connection path can be dragged. While
            // assigning, only racks, groups and images can. A group is draggable in any mode, but
            // an IConnectionPathEntity never is, whatever the mode.
            return (SelectionMode.Equals(AssignMode.None) || itemToDrag is DalroVio.Entities.Interfaces.IRack || itemToDrag is IGroup || itemToDrag is IImageEntity) && !(itemToDrag is IConnectionPathEntity);
        }

        public override bool CanMove(DesignerBoxItem item)
        {
            bool isAssigning = !SelectionMode.Equals(AssignMode.None);
            ContentControl contentControl = item.Content as ContentControl;
            // When not assigning, or when the box holds no ContentControl, the base class decides.
            if (!isAssigning || contentControl == null)
            {
                return base.CanMove(item);
            }
            // While assigning, only a box whose content is a group or a rack can move.
            return contentControl.Content is IGroup || contentControl.Content is DalroVio.Entities.Interfaces.IRack;
        }

        public override bool CanUnassign()
        {
            // Unassigning is allowed only when no assign mode is active.
            return SelectionMode.Equals(AssignMode.None);
        }
    }
}
