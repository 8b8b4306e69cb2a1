namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Raised once, with the first page and the document template, before the grid is drawn.
    /// </summary>
    public delegate void TreeGridPdfHeaderFooterEventHandler(object sender, TreeGridPdfHeaderFooterEventArgs e);
}
