namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Raised once per cell type to fill the workbook style that cells of that type take; the style is used only when the handler marks it handled.
    /// </summary>
    public delegate void TreeGridExcelExportingEventHandler(object sender, TreeGridExcelExportingEventArgs e);
}
