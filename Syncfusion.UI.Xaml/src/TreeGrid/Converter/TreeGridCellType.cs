namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// The kind of tree grid cell being exported. The Excel export names its per-kind styles after
    /// these values ("TreeGrid" + value + "Style").
    /// </summary>
    public enum TreeGridCellType
    {
        HeaderCell,
        StackedHeaderCell,
        RecordCell
    }
}
