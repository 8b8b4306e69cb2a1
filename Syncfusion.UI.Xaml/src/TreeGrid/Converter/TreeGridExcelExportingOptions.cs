using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.XlsIO;
using Syncfusion.UI.Xaml.Grid.Helpers;
using System.Runtime.Serialization.Json;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Settings read when a tree grid is exported to a spreadsheet. Every field below starts with a
    /// default, so a new instance can be used without setting anything.
    /// </summary>
    public class TreeGridExcelExportingOptions
    {
        #region Fields

        /// <summary>
        /// The spreadsheet format written by default. Callers can change it through ExcelVersion.
        /// </summary>
        private ExcelVersion excelVersion = ExcelVersion.Excel2010;

        /// <summary>
        /// Mapping names of the columns being exported. Only this assembly can replace the list,
        /// through the internal setter.
        /// </summary>
        private List<string> columns = new List<string>();

        /// <summary>
        /// The column width used when a width is not taken from the grid. It is stored as given,
        /// with no range check.
        /// </summary>
        private double defaultColumnWidth = 80.0;

        /// <summary>
        /// The row height used for exported rows. It is stored as given, with no range check.
        /// </summary>
        private double defaultRowHeight = 25.0;

        private bool exportColumnWidth=true;

        private bool exportStackedHeaders=false;

        private bool allowOutlining=true;

        private bool exportlink = true;

        /// <summary>
        /// Both start indexes default to 1, which places the export at the top-left cell of the
        /// sheet.
        /// </summary>
        private int excelColumnIndex = 1;

        private int excelRowIndex = 1;

        private TreeGridExportMode exportMode = TreeGridExportMode.Value;

        /// <summary>
        /// By default every node is expanded at export time, so child rows are written too.
        /// </summary>
        private NodeExpandMode nodeExpandMode = NodeExpandMode.ExpandAll;

        /// <summary>
        /// Mapping names listed here are left out of the export. This is a public field rather than
        /// a property, so callers can replace the list itself as well as its contents.
        /// </summary>
        public List<string> ExcludeColumns = new List<string>();
       
        /// <summary>
        /// Indent columns are off by default, so nesting only shows through outlining.
        /// </summary>
        private bool allowIndent = false;
        
        private TreeGridCellExcelExportingEventHandler cellsExportingEventHandler;

        private TreeGridExcelExportingEventHandler exportingEventHandler;
        #endregion

        #region Internal Properties

        /// <summary>
        /// These styles are kept internal and assigned inside this assembly. While they are unset,
        /// they are null.
        /// </summary>
        internal IStyle HeaderCellStyle { get; set; }

        internal IStyle RecordCellStyle { get; set; }

        internal IStyle StackedHeaderCellStyle { get; set; }

        #endregion

        #region Properties


        /// <summary>
        /// Mapping names of the exported columns. Callers can read the list but cannot replace it.
        /// </summary>
        public List<string> Columns
        {
            get { return columns; }
            internal set { columns = value; }
        }

        public double DefaultColumnWidth
        {
            get
            {
                return defaultColumnWidth;
            }

            set
            {
                defaultColumnWidth = value;
            }
        }

        public double DefaultRowHeight
        {
            get
            {
                return defaultRowHeight;
            }

            set
            {
                defaultRowHeight = value;
            }
        }
        /// <summary>
        /// The spreadsheet format passed on to XlsIO when the workbook is written.
        /// </summary>
        public ExcelVersion ExcelVersion
        {
            get { return excelVersion; }
            set { excelVersion = value; }
        }

        /// <summary>
        /// Gets or sets the node expand mode at the time of exporting.
        /// </summary>
        public NodeExpandMode NodeExpandMode
        {
            get { return nodeExpandMode; }
            set { nodeExpandMode = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to export the grid with indent column.
        /// </summary>
        /// <value>Default value is false</value>
        public bool AllowIndentColumn
        {
            get { return allowIndent; }
            set { allowIndent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to export the upper left corner corresponding to column index.
        /// </summary>
        public int ExcelStartColumnIndex
        {
            get { return excelColumnIndex; }
            set { excelColumnIndex = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to export the upper left corner corresponding to row index.
        /// </summary>
        public int ExcelStartRowIndex
        {
            get { return excelRowIndex; }
            set { excelRowIndex = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether to export the column width.
        /// </summary>
        /// <value>Default value is true</value>
        public bool ExportColumnWidth
        {
            get { return exportColumnWidth; }
            set { exportColumnWidth = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to export the stacked headers.
        /// </summary>
        /// <value>Default value is false</value>
        public bool ExportStackedHeaders
        {
            get { return exportStackedHeaders; }
            set { exportStackedHeaders = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to export the grid lines.
        /// </summary>
        /// <value>Default value is true</value>
        public bool IsGridLinesVisible
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to export child rows along with parent rows as grouped outlining rows on excel. 
        /// </summary>
        public bool AllowOutliningGroups
        {
            get { return allowOutlining; }
            set { allowOutlining = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to convert hyperlink as hyperlink in excel.
        /// </summary>
        /// <value>Default value is true</value>
        public bool CanExportHyperLink
        {
            get { return exportlink; }
            set { exportlink = value; }
        }

        /// <summary>
        /// Gets or sets a value which indicates the property to be considered while exporting cell values.
        /// </summary>
        /// <value>Default value is Value</value>
        public TreeGridExportMode TreeGridExportMode
        {
            get { return exportMode; }
            set { exportMode = value; }
        }

        /// <summary>
        /// Gets or sets the delegate function which exports the tree grid.
        /// </summary>

        public TreeGridExcelExportingEventHandler ExportingEventHandler
        {
            get
            { return exportingEventHandler; }
            set
            { exportingEventHandler = value; }
        }

        /// <summary>
        /// Gets or sets the delegate function which help to perform customization of cell values while exporting.
        /// </summary>
        public TreeGridCellExcelExportingEventHandler CellsExportingEventHandler
        {
            get { return cellsExportingEventHandler; }
            set { cellsExportingEventHandler = value; }
        }

        #endregion

        #region Constructor

        public TreeGridExcelExportingOptions()
        {
            // Sets the grid-lines default here, because the auto-property has no backing field to
            // initialize.
            this.IsGridLinesVisible = true;
        }

        #endregion
    }
    /// <summary>
    /// The <see cref="TreeGridCellExcelExportingEventArgs"/> class used to store information about
    /// <see cref="TreeGridCell"/> while performing cell exporting.
    /// </summary>
    public sealed class TreeGridCellExcelExportingEventArgs : GridHandledEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridCellExcelExportingEventArgs"/> class.
        /// </summary>
        /// <param name="exportRange"> It holds the range of cell to exported</param>
        /// <param name="exportCellType"> It holds the cell that must be exported</param>
        /// <param name="cellValue"> It holds the Cell value</param>
        /// <param name="exportNode">It holds the <see cref="TreeNode"/>.</param>
        /// <param name="columnName"> It holds the column name</param>
        /// <param name="treeGrid"> It holds the <see cref="Syncfusion.UI.Xaml.TreeGrid.SfTreeGrid"/> that raises the <see cref="TreeGridCellExcelExportingEventHandler"/> event.</param>
        /// <param name="exportMode">It represents the exporting mode.</param>
        public TreeGridCellExcelExportingEventArgs(IRange exportRange, TreeGridCellType exportCellType, object cellValue, object exportNode, string columnName, object treeGrid, TreeGridExportMode exportMode)
            : base(treeGrid)
        {
            // Every value is captured once, at construction. Only ExportMode and Range can be
            // reassigned by a handler afterwards.
            this.CellType = exportCellType;
            // Range is settable, so a handler can send the cell's output to a different sheet
            // range.
            this.Range = exportRange;
            this.CellValue = cellValue;
            // Node is typed as object, so handlers must cast it before using it.
            this.Node = exportNode;
            this.ColumnName = columnName;
            this.ExportMode = exportMode;
        }

        /// <summary>
        /// Gets the cell type of Excel sheet can export the  <see cref="TreeGridCell"/>.
        /// </summary>
        public TreeGridCellType CellType { get; private set; }

        /// <summary>
        /// Gets or sets the exporting mode of the tree grid.
        /// </summary>
        public TreeGridExportMode ExportMode { get; set; }


        /// <summary>
        /// Gets or sets the range of exported Excel sheet cell.
        /// </summary>
        public IRange Range { get; set; }

        /// <summary>
        /// Gets value of the Cell.
        /// </summary>
        public object CellValue { get; private set; }

        /// <summary>
        /// Gets the <see cref="TreeNode"/>.
        /// </summary>
        /// <value>The node.</value>
        public object Node { get; private set; }

        /// <summary>
        /// Gets the column name.
        /// </summary>
        /// <value>The column name.</value>
        public string ColumnName { get; private set;}
        }

    /// <summary>
    /// The <see cref="TreeGridExcelExportingEventArgs"/> class used to store information about
    /// <see cref="TreeGridCell"/> while performing cell exporting.
    /// </summary>
    public sealed class TreeGridExcelExportingEventArgs : GridHandledEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridExcelExportingEventArgs"/> class.
        /// </summary>
        /// <param name="worksheet">The work sheet </param>
        /// <param name="exportCellType"> It holds that the type of cell to be exported</param>
        /// <param name="style"> It holds the properties of cell used to exported</param>
        /// <param name="treeGrid"> It holds the <see cref="SfTreeGrid"/> that raises the event.</param>
        public TreeGridExcelExportingEventArgs(IWorksheet worksheet, TreeGridCellType exportCellType, IStyle style, object treeGrid)
            : base(treeGrid)
        {
            // WorkSheet is settable, so a handler can swap the sheet that later writes go to.
            // Style can only be read.
            this.WorkSheet = worksheet;
            this.CellType = exportCellType;
            this.Style = style;
        }

        /// <summary>
        /// Gets or sets the <see cref="IWorksheet"/> of exported Excel sheet.
        /// </summary>
        public IWorksheet WorkSheet { get; set; }

        /// <summary>
        /// Gets the cell type of Excel sheet can export the  <see cref="TreeGridCell"/>.
        /// </summary>
        public TreeGridCellType CellType { get; private set; }

        /// <summary>
        /// Gets the <see cref="IStyle"/> instance of exported cell.
        /// </summary>
        public IStyle Style { get;private set;}
        }
}
