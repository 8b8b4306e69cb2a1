namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Which form of a cell is exported.
    /// </summary>
    public enum TreeGridExportMode
    {
        /// <summary>
        /// The formatted text as shown in the grid.
        /// </summary>
        Text,

        /// <summary>
        /// The raw value of the bound property, written with the column's number format.
        /// </summary>
        Value
    }
}
