/*
 * Carries the items whose change calls for a re-sort, as a read-only list that is empty when null
 * is passed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalroVio.Windows.Data
{
    public class RefreshRequiredEventArgs : EventArgs
    {
        public IEnumerable<object> Items { get; private set; }

        public RefreshRequiredEventArgs(params object[] items)
        {
            if (items == null)
            {
                items = Array.Empty<object>();
            }

            Items = new ReadOnlyCollection<object>(items);
        }
    }
}
