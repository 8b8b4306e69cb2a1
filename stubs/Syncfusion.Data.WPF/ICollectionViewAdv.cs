// Stand-in for Syncfusion.Data.ICollectionViewAdv: the records a grid shows, in the order and with the filter it applies.
using System.Collections.Generic;

namespace Syncfusion.Data
{
    public interface ICollectionViewAdv
    {
        IEnumerable<RecordEntry> Records { get; }

        /// <summary>
        /// Applies the filter again to every record (after the records' values changed).
        /// </summary>
        void RefreshFilter(bool updateSelection = true);
    }
}
