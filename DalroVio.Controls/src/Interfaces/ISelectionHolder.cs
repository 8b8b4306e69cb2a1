using System;
using System.Collections.Generic;

namespace DalroVio.Controls.Interfaces
{
    /// <summary>
    /// Keeps a selection of items that several <see cref="MultiSelectableBorder"/>s show and change.
    /// </summary>
    public interface ISelectionHolder
    {
        /// <summary>
        /// Raised after the selection changed.
        /// </summary>
        event EventHandler SelectionChanged;

        /// <summary>
        /// Raised before items are selected, so listeners can add the items that must be selected with them.
        /// </summary>
        event EventHandler<EnsureSelectionItemsEventArgs> EnsureSelectionItems;

        IList<object> SelectedItems { get; }

        /// <summary>
        /// While true, <see cref="SelectionChanged"/> waits; setting it back to false raises it once for the
        /// changes made meanwhile.
        /// </summary>
        bool AggregateSelectionChange { get; set; }

        void SelectRange(IEnumerable<object> items);

        void UnselectRange(IEnumerable<object> items);

        void ClearSelectedItems();
    }
}
