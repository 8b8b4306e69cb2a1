using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Describes how the items of a <see cref="CollectionViewSource"/> are ordered, and which
    /// triggers ask for the order to be applied again.
    /// </summary>
    public interface ISortDescription
    {
        /// <summary>
        /// Raised when the function returned by <see cref="GetCompareFunction"/> no longer holds.
        /// </summary>
        event EventHandler CompareFunctionChanged;

        Func<object, object, int> GetCompareFunction(CollectionViewSource source);

        IEnumerable<ISortTrigger> CreateTriggers(CollectionViewSource source);
    }
}
