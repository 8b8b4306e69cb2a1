/*
 * Carries a list of selection items and a collection-change action to event handlers. Handlers can
 * add or remove items, and SelectionModified records whether any call actually changed the list.
 */
namespace DalroVio.Controls
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;

    public class EnsureSelectionItemsEventArgs : System.EventArgs
    {
        private readonly List<object> m_items;

        public IEnumerable<object> Items
        {
            get
            {
                // This returns the internal list itself, so enumerating it later shows changes
                // made by AddItems or RemoveItems.
                return m_items.AsEnumerable();
            }
        }

        public NotifyCollectionChangedAction Action { get; private set; }

        public bool SelectionModified { get; private set; }

        public EnsureSelectionItemsEventArgs(IEnumerable<object> items, NotifyCollectionChangedAction action)
        {
            // The items are copied into a new list, so later edits never change the caller's
            // sequence.
            m_items = items.ToList();
            Action = action;
        }

        public void AddItems(IEnumerable<object> items)
        {
            foreach (var item in items)
            {
                // Contains compares with Equals; an item already present is skipped and does not
                // set the flag.
                if (!m_items.Contains(item))
                {
                    m_items.Add(item);
                    SelectionModified = true;
                }
            }
        }

        public void RemoveItems(IEnumerable<object> items)
        {
            foreach (var item in items)
            {
                // List.Remove drops only the first equal item and returns false when none is
                // found, so absent items leave the flag unchanged.
                if (m_items.Remove(item))
                {
                    SelectionModified = true;
                }
            }
        }

        /// <summary>
        /// This clears only the flag; items already added or removed stay in the list.
        /// </summary>
        public void ResetSelectionModified()
        {
            SelectionModified = false;
        }
    }
}
