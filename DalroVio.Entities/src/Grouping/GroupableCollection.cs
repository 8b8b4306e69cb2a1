using System;
using System.Collections.ObjectModel;

namespace DalroVio.Entities.Grouping
{
    /// <summary>
    /// The members of one <see cref="IGroup"/> (its <see cref="Parent"/>). It is kept in step with
    /// the members' group collections: adding a member here adds the group to the member's
    /// <see cref="IGroupable.Groups"/>, removing it removes the group there.
    /// </summary>
    public class GroupableCollection : ObservableCollection<IGroupable>
    {
        /// <param name="parent">The group whose members these are.</param>
        public GroupableCollection(IGroup parent)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        /// <summary>
        /// The group whose members these are.
        /// </summary>
        public IGroup Parent { get; }

        /// <summary>
        /// Adds the member when the group can take it (<see cref="IGroup.CanGroup"/>), the member
        /// accepts the group (<see cref="IGroupable.CanBeGroupedBy"/>) and has room for one more
        /// group; false when it is not added.
        /// </summary>
        public bool TryAdd(IGroupable groupable)
        {
            if (groupable == null || Contains(groupable)
                || !Parent.CanGroup(groupable, out _)
                || !groupable.CanBeGroupedBy(Parent)
                || (!groupable.Groups.Contains(Parent) && groupable.Groups.IsFull))
            {
                return false;
            }

            Add(groupable);
            return true;
        }

        protected override void InsertItem(int index, IGroupable item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (Contains(item)) return;

            bool linked = item.Groups.Contains(Parent);
            if (!linked && item.Groups.IsFull)
                throw new InvalidOperationException($"The member belongs to {item.Groups.MaxCount} groups already");

            base.InsertItem(index, item);
            if (!linked)
            {
                item.Groups.Add(Parent);
            }
        }

        protected override void RemoveItem(int index)
        {
            var groupable = this[index];
            base.RemoveItem(index);
            if (groupable.Groups.Contains(Parent))
            {
                groupable.Groups.Remove(Parent);
            }
        }

        protected override void SetItem(int index, IGroupable item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        /// <summary>
        /// Removes the members one by one, so each member drops the group and every change is
        /// raised with the member that left.
        /// </summary>
        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }
    }
}
