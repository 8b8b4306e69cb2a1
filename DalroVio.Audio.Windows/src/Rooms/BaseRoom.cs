/*
 * Rooms form a tree through ChildBase's Parent link, and each concrete room supplies its own item
 * storage through the abstract item methods. Property setters raise change notifications only when
 * the value actually changes. Renaming a room climbs to the root to read RoomsManager.SortAz, then
 * asks the parent to re-index its children by name. Sub-child notifications bubble from the
 * reporting room up through every ancestor. GetStatus and SetStatus save and restore a room's Name
 * and Index through a BaseStatus registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Extensions;


namespace DalroVio.Audio.Windows.Rooms
{

    public abstract class BaseRoom : ChildBase<BaseRoom>, IStatusAware
    {

        /// <summary>
        /// Key used both for the Name entry in the status registry and for the Name property change
        /// events.
        /// </summary>
        public const string NAME_REGISTRY_KEY = "Name";
        public const string NO_RESET_ITEM_REGISTRY_KEY = "notResetItems";
        public const string ROOMS_COUNT_REGISTRY_KEY = "roomsCount";
        public const string SINGLE_ROOM_REGISTRY_KEY = "singleRoom";

        /// <summary>
        /// New rooms start checked.
        /// </summary>
        private bool m_isChecked = true;
        private string m_name;
        private bool m_isDraggingOverFromAbove;
        private bool m_isDraggingOverFromBelow;
        private uint m_index;

        /// <summary>
        /// The field is set directly, so construction raises no property events and triggers no
        /// reorder.
        /// </summary>
        protected BaseRoom(string name)
        {
            m_name = name;
        }

        /// <summary>
        /// Raised on the reporting room and then on each ancestor in turn; the tuple carries the
        /// room that reported the change and the child involved.
        /// </summary>
        public event DalroVio.Events.EventHandler<BaseRoom, EventArgsWrapper<Tuple<BaseRoom, object>>> SubChildAdded;

        public event DalroVio.Events.EventHandler<BaseRoom, EventArgsWrapper<Tuple<BaseRoom, object>>> SubChildRemoved;

        public      abstract void                AddItem(object    item);
        public      abstract IEnumerable         GetItems();
        public      abstract bool                RemoveItem(object item);
        public      abstract void                MoveItem(object item, BaseRoom newParent);
        public      abstract int                 CountItems();
        public      abstract bool                ContainsItem(object item);

        public string Name
        {
            get { return m_name; }
            set
            {
                // Computed before the call below, because that call overwrites m_name and a later
                // comparison would always find the values equal.
                var nameChanged = value != m_name;
                SetPropertyValueWithPropertyEvents(value, ref m_name, NAME_REGISTRY_KEY);

                // Reorder items A-Z in the ITEM container if it is active sorting
                if (nameChanged && Parent != null)
                {
                    // Get Manager
                    var sortAz = false;
                    var tmpRoom = Parent;
                    // Climb to the root of the tree, because only the root can be the RoomsManager
                    // that holds the sorting preference.
                    while (tmpRoom.Parent != null) { tmpRoom = tmpRoom.Parent; }
                    var manager = tmpRoom as RoomsManager;
                    // If the root is not a RoomsManager, sortAz stays false and the parent's
                    // ReorderItemsAz returns without doing anything.
                    if (manager != null) { sortAz = manager.SortAz; }

                    // Reorder in ITEM parent container
                    Parent.ReorderItemsAz(sortAz);
                }
            }
        }

        public bool IsChecked
        {
            get { return m_isChecked; }
            set
            {
                if (m_isChecked == value) return;

                m_isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public bool IsDraggingOverFromAbove
        {
            get { return m_isDraggingOverFromAbove; }
            set
            {
                if (m_isDraggingOverFromAbove == value) return;

                m_isDraggingOverFromAbove = value;
                OnPropertyChanged("IsDraggingOverFromAbove");
            }
        }

        public bool IsDraggingOverFromBelow
        {
            get { return m_isDraggingOverFromBelow; }
            set
            {
                if (m_isDraggingOverFromBelow == value) return;

                m_isDraggingOverFromBelow = value;
                OnPropertyChanged("IsDraggingOverFromBelow");
            }
        }

        public uint Index
        {
            get { return m_index; }
            set
            {
                if (value == m_index) return;

                m_index = value;
                OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// Handlers are copied to a local before the null check and invoked before recursing to the
        /// parent. The notification therefore reaches this room first and the root last, and the
        /// original source is passed unchanged at every level.
        /// </summary>
        internal protected virtual void OnSubChildAdded(BaseRoom source, object child)
        {
            var handler = SubChildAdded;
            handler?.Invoke(this, new EventArgsWrapper<Tuple<BaseRoom, object>>(new Tuple<BaseRoom, object>(source, child)));

            var parent = Parent;
            parent?.OnSubChildAdded(source, child);
        }

        internal protected virtual void OnSubChildRemoved(BaseRoom source, object child)
        {
            var handler = SubChildRemoved;
            handler?.Invoke(this, new EventArgsWrapper<Tuple<BaseRoom, object>>(new Tuple<BaseRoom, object>(source, child)));

            var parent = Parent;
            parent?.OnSubChildRemoved(source, child);
        }

        protected override void DisposeManagedResources()
        {
            // The parent link is dropped before the base class releases its own resources.
            Parent = null;

            base.DisposeManagedResources();
        }

        public virtual BaseStatus GetStatus(StatusOperation operation = StatusOperation.Default)
        {
            var status = new BaseStatus();
            // The full type name, Name and Index are stored; the operation argument is not used
            // here.
            status.Registry["Type"] = GetType().ToString();
            status.Registry[NAME_REGISTRY_KEY] = Name;
            status.Registry["Index"] = Index;

            return status;
        }

        public virtual void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Default)
        {
            // A value that is not a string yields a null Name, and a changed name can re-sort the
            // parent's children.
            Name = status.Registry[NAME_REGISTRY_KEY] as string;

            uint index;
            // Index is optional, and the current index is kept when the key is absent.
            if (status.Registry.TryGetValue("Index", out index))
                Index = index;
        }

        /// <summary>
        /// Only a RoomContainer re-indexes anything. Its Items are sorted by Name and given indexes
        /// from 0 upward, and each item then sorts its own children. For example, children named B,
        /// A and C get A=0, B=1 and C=2. OrderBy is stable, so items with duplicate names keep
        /// their existing relative order.
        /// </summary>
        public virtual void ReorderItemsAz(bool sortAz)
        {
            if (!sortAz)
                return;

            var myCont = this as RoomContainer;
            if (myCont == null)
                return;

            var newIndex = (uint)0;
            foreach (var item in myCont.Items.OrderBy(i => i.Name))
            {
                item.Index = newIndex;
                item.ReorderItemsAz(true);
                newIndex++;
            }
        }
    }

}
