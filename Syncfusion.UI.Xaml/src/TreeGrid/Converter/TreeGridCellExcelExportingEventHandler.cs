namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Raised for each header, stacked header and record cell written to Excel; a handler may change the value or mark the cell handled.
    /// </summary>
    public delegate void TreeGridCellExcelExportingEventHandler(object sender, TreeGridCellExcelExportingEventArgs e);
}
