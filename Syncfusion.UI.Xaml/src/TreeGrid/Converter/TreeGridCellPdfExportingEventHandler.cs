namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Raised for each header, stacked header and record cell written to the PDF grid; a handler may change the value or mark the cell handled.
    /// </summary>
    public delegate void TreeGridCellPdfExportingEventHandler(object sender, TreeGridCellPdfExportingEventArgs e);
}
