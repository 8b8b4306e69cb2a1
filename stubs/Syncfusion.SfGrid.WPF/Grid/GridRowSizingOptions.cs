// Stand-in for Syncfusion.UI.Xaml.Grid.GridRowSizingOptions: how GridColumnSizer.GetAutoRowHeight measures a row.
using System.Collections.Generic;

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridRowSizingOptions
    {
        /// <summary>
        /// Height added to the measured content of the row.
        /// </summary>
        public double ExtraHeight { get; set; }
    }
}
