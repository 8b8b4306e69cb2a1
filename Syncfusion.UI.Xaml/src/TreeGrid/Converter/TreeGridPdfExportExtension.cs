using System;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// A class which provides Export options to Export TreeGrid to specific file format.
    /// </summary>

    public static class TreeGridPdfExportExtension
    {
        /// <summary>
        /// This method is used to export the datas in TreeGrid to PdfDocument.
        /// </summary>
        /// <param name="treeGrid">Instance of SfTreeGrid</param>
        /// <param name="pdfExportingOptions">Instance of TreeGridPdfExportingOptions</param>
        ///<returns>Instance of PdfDocument</returns>
        public static PdfDocument ExportToPdf(this SfTreeGrid treeGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Each call makes a new converter, so no export state is shared between calls or
            // grids.
            return new TreeGridToPdfConverter().ExportToPdf(treeGrid, pdfExportingOptions);
        }
        /// <summary>
        /// This method is used to export the datas in TreeGrid to PdfGrid.
        /// </summary>
        /// <param name="treeGrid">Instance of SfTreeGrid.</param>
        /// <param name="pdfExportingOptions">Instance of TreeGridPdfExportingOptions</param>
        /// <returns>Instance of PdfGrid contains SfTreeGrid datas.</returns>
        public static PdfGrid ExportToPdfGrid(this SfTreeGrid treeGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Gives back a PdfGrid rather than a whole document, so the caller decides which page
            // and position to draw it at.
            return new TreeGridToPdfConverter().ExportToPdfGrid(treeGrid, pdfExportingOptions);
        }
    }
}
