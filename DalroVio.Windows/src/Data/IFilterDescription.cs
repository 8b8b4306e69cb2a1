using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Describes which items of a <see cref="CollectionViewSource"/> are shown, and which
    /// triggers ask for the filter to be applied again.
    /// </summary>
    public interface IFilterDescription
    {
        /// <summary>
        /// Raised when the function returned by <see cref="GetFilterFunction"/> no longer holds.
        /// </summary>
        event EventHandler FilterFunctionChanged;

        Func<object, bool> GetFilterFunction(CollectionViewSource source);

        IEnumerable<IFilterTrigger> CreateTriggers(CollectionViewSource source);
    }
}
