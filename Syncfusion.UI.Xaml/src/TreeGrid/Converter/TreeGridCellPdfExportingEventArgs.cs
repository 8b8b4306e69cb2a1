using System;
using Syncfusion.Pdf.Grid;
using Syncfusion.UI.Xaml.Grid;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents the Export Cells which contains cell element.
    /// </summary>
    public sealed class TreeGridCellPdfExportingEventArgs : GridHandledEventArgs
    {

        /// <summary>
        /// Initializes a new instance of the TreeGridCellPdfExportingEventArgs class.
        /// </summary>
        public TreeGridCellPdfExportingEventArgs(SfTreeGrid treeGrid, PdfGridCell pdfGridCell, TreeGridCellType exportCellType, object cellValue, string columnName)
            : base(treeGrid)
        {
            // The cell, cell type and column name are fixed at construction; handlers may change
            // the cell's own properties but cannot swap in another cell.
            this.PdfGridCell = pdfGridCell;
            this.CellType = exportCellType;
            // CellValue is the only settable value here, so a handler can replace the value before
            // it is written to the cell.
            this.CellValue = cellValue;
            this.ColumnName = columnName;
        }

        /// <summary>
        /// Gets or sets the PDF grid cell.
        /// </summary>
        /// <value>
        /// The PDF grid cell.
        /// </value>
        public PdfGridCell PdfGridCell { get; private set; }

        /// <summary>
        /// Gets or sets the type of the cell.
        /// </summary>
        /// <value>
        /// The type of the cell.
        /// </value>
        public TreeGridCellType CellType { get; private set; }

        /// <summary>
        /// Gets or sets the cell value.
        /// </summary>
        /// <value>
        /// The cell value.
        /// </value>
        public object CellValue { get; set; }

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>
        /// The name of the column.
        /// </value>
        public string ColumnName { get; private set; }
    }
}
