using System;
using System.Collections.ObjectModel;

namespace DalroVio.Entities.Grouping
{
    /// <summary>
    /// The groups of one <see cref="IGroupable"/> (its <see cref="Parent"/>), at most
    /// <see cref="MaxCount"/> of them. It is kept in step with the groups' member collections:
    /// adding a group here adds the parent to the group's members, removing it removes the parent.
    /// </summary>
    public class GroupCollection : ObservableCollection<IGroup>
    {
        /// <param name="parent">The item whose groups these are.</param>
        /// <param name="maxCount">How many groups the item can belong to at most.</param>
        public GroupCollection(IGroupable parent, int maxCount = int.MaxValue)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            MaxCount = maxCount;
        }

        /// <summary>
        /// The item whose groups these are.
        /// </summary>
        public IGroupable Parent { get; }

        /// <summary>
        /// How many groups the item can belong to at most.
        /// </summary>
        public int MaxCount { get; }

        internal bool IsFull => Count >= MaxCount;

        protected override void InsertItem(int index, IGroup item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (Contains(item)) return;
            if (IsFull) throw new InvalidOperationException($"No more than {MaxCount} groups allowed");

            base.InsertItem(index, item);
            if (!item.Members.Contains(Parent))
            {
                item.Members.Add(Parent);
            }
        }

        protected override void RemoveItem(int index)
        {
            var group = this[index];
            base.RemoveItem(index);
            if (group.Members.Contains(Parent))
            {
                group.Members.Remove(Parent);
            }
        }

        protected override void SetItem(int index, IGroup item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        /// <summary>
        /// Removes the groups one by one, so each group drops the parent and every change is raised
        /// with the group that left.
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
