using System.Collections.Generic;
using System.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents the pdf exporting options
    /// </summary>
    public class TreeGridPdfExportingOptions
    {
        #region Private Variables

        #region Private Variable
        private bool exportStackedHeaders;
        /// <summary>
        /// private variable of excludeColumn.
        /// </summary>
        private List<string> excludeColumns = new List<string>();
        /// <summary>
        /// private variable of RepeatHeaders.
        /// </summary>
        private bool repeatHeaders = true;
        /// <summary>
        /// private variable of rowIndex.
        /// </summary>
        private int rowIndex;
        /// <summary>
        /// private variable of AutoRowHeight.
        /// </summary>
        private bool autoRowHeight = true;
        /// <summary>
        /// The _export format
        /// </summary>
        private bool treeGridExportFormat = true;
        /// <summary>
        /// private variable of AutoColumnWidth.
        /// </summary>
        private bool autoColumnWidth;
        /// <summary>
        /// private variable of FitAllColumnsInOnePage.
        /// </summary>
        private bool fitAllColumnsInSinglePage;
        /// <summary>
        /// private variable of Columns.
        /// </summary>
        private List<string> columns = new List<string>();
        /// <summary>
        /// private variable of AllowIndentColumn.
        /// </summary>
        private bool allowIndentColumn = true;
        /// <summary>
        /// The _PDF grid style
        /// </summary>
        private PdfGridStyle _pdfGridStyle;

        /// <summary>
        /// The _ header cell style
        /// </summary>
        private PdfGridCellStyle _headerCellStyle;

        /// <summary>
        /// The _ stacked header cell style
        /// </summary>
        private PdfGridCellStyle _stackedHeaderCellStyle;

        /// <summary>
        /// The _ record cell style
        /// </summary>
        private PdfGridCellStyle _recordCellStyle;


        /// <summary>
        /// The _export Link
        /// </summary>
        private bool exportLink = true;

        /// <summary>
        ///  The _PDF grid layout format
        /// </summary>
        private PdfGridLayoutFormat _pdfGridLayoutFormat;
        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridPdfExportingOptions"/> class.
        /// </summary>
        public TreeGridPdfExportingOptions()
        {
            // Defaults to paginated layout with FitPage breaks, so a tall grid flows onto further
            // pages instead of being clipped; only internal code can replace this format.
            _pdfGridLayoutFormat = new PdfGridLayoutFormat
            {
                Layout = PdfLayoutType.Paginate,
                Break = PdfLayoutBreakType.FitPage,
            };

            //Initialize Grid Style
            _pdfGridStyle = new PdfGridStyle()
            {
                HorizontalOverflowType = PdfHorizontalOverflowType.NextPage,
                //Setting padding of grid cell
                CellPadding = new PdfPaddings(3, 3, 2, 2)
            };

            //Implement Header cell style
            Font font = new Font("Segoe UI", 10f, FontStyle.Regular);
            // Header and stacked-header styles are built from the same 10pt Segoe UI font but each
            // gets its own PdfTrueTypeFont and PdfGridCellStyle, so changing one style does not
            // change the other.
            _headerCellStyle = new PdfGridCellStyle()
            {
                Font = new PdfTrueTypeFont(font, true),

                //Specify format for grid header
                StringFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle)
            };
            // Header, stacked-header and record styles all use a 0.2pt dark gray pen on every
            // border, so borders look the same across cell kinds unless a caller replaces a style.
            _headerCellStyle.Borders.All = new PdfPen(PdfBrushes.DarkGray, 0.2f);

            //Implement stacked Header cell style
            _stackedHeaderCellStyle = new PdfGridCellStyle()
            {
                Font = new PdfTrueTypeFont(font, true),

                //Specify format for grid stacked header
                StringFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle)
            };
            _stackedHeaderCellStyle.Borders.All = new PdfPen(PdfBrushes.DarkGray, 0.2f);

            //Implement grid record cell style
            font = new Font("Segoe UI", 9f, FontStyle.Regular);
            // Record cells use a 9pt font, one point smaller than the headers, and set no string
            // format, so their alignment falls back to the library default.
            _recordCellStyle = new PdfGridCellStyle()
            {
                Font = new PdfTrueTypeFont(font, true),
            };
            _recordCellStyle.Borders.All = new PdfPen(PdfBrushes.DarkGray, 0.2f);
        }
        #endregion
        #region properties
        /// <summary>
        /// Internal position counter, assigned and read only by the converter during export;
        /// callers cannot set it.
        /// </summary>
        internal int RowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }
        /// <summary>
        /// Gets or sets the PDF grid layout format.
        /// </summary>
        /// <value>
        /// The PDF grid layout format.
        /// </value>
        internal PdfGridLayoutFormat PdfGridLayoutFormat
        {
            get
            {
                return _pdfGridLayoutFormat;
            }

            set
            {
                _pdfGridLayoutFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets the PDF grid style.
        /// </summary>
        /// <value>
        /// The PDF grid style.
        /// </value>
        public PdfGridStyle PdfGridStyle
        {
            get
            {
                return _pdfGridStyle;
            }

            set
            {
                _pdfGridStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the header cell style.
        /// </summary>
        /// <value>
        /// The header cell style.
        /// </value>
        public PdfGridCellStyle HeaderCellStyle
        {
            get
            {
                return _headerCellStyle;
            }

            set
            {
                _headerCellStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the stacked header cell style.
        /// </summary>
        /// <value>
        /// The stacked header cell style.
        /// </value>
        /// <seealso cref="ExportStackedHeaders"/>
        public PdfGridCellStyle StackedHeaderCellStyle
        {
            get
            {
                return _stackedHeaderCellStyle;
            }

            set
            {
                _stackedHeaderCellStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the record cell style.
        /// </summary>
        /// <value>
        /// The record cell style.
        /// </value>
        public PdfGridCellStyle RecordCellStyle
        {
            get
            {
                return _recordCellStyle;
            }

            set
            {
                _recordCellStyle = value;
            }
        }
        /// <summary>
        /// Gets the column name and headers captions, that are shown in grid.
        /// </summary>
        public List<string> Columns
        {
            get
            {
                return this.columns;
            }

            // Only the converter can replace this list; callers read it to see which columns and
            // captions were exported.
            internal set
            {
                this.columns = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [repeat headers].
        /// </summary>
        /// <value>
        /// <c>true</c> if [repeat headers]; otherwise, <c>false</c>.
        /// </value>
        public bool RepeatHeaders
        {
            get
            {
                return repeatHeaders;
            }
            set
            {
                repeatHeaders = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow indent column].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow indent column]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowIndentColumn
        {
            get
            {
                return allowIndentColumn;
            }
            set
            {
                allowIndentColumn = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [export Stacked Headers].
        /// </summary>
        /// <value>
        /// <c>true</c> if [export Stacked Headers]; otherwise, <c>false</c>.
        /// </value>
        public bool ExportStackedHeaders
        {
            get
            {
                return this.exportStackedHeaders;
            }
            set 
            {
                this.exportStackedHeaders = value;
            }
        }

        /// <summary>
        /// Gets or sets the columns that need to be excluded from export.
        /// </summary>
        public List<string> ExcludeColumns
        {
            get
            {
                return excludeColumns;
            }
            // The setter accepts any list, including null, and stores it unchecked; the default is
            // an empty list, which excludes nothing.
            set
            {
                excludeColumns = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [AutoColumnWidth is enabled].
        /// </summary>
        public bool AutoColumnWidth
        {
            get
            {
                return autoColumnWidth;
            }
            set
            {
                autoColumnWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [AutoRowHeight is enabled].
        /// </summary>
        public bool AutoRowHeight
        {
            get
            {
                return autoRowHeight;
            }
            set
            {
                autoRowHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [ExportFormat is enabled].
        /// </summary>
        public bool ExportFormat
        {
            get
            {
                return this.treeGridExportFormat;
            }
            // Defaults to true, so cell formatting is applied unless a caller turns it off.
            set
            {
                this.treeGridExportFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [FitAllColumnsInOnePage is enabled].
        /// </summary>
        public bool FitAllColumnsInOnePage
        {
            get
            {
                return fitAllColumnsInSinglePage;
            }
            set
            {
                fitAllColumnsInSinglePage = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Can export Hyperlink].
        /// </summary>
        public bool CanExportHyperLink
        {
            get
            {
                return this.exportLink;
            }
            // Defaults to true, so hyperlinks are exported unless turned off.
            set
            {
                this.exportLink = value;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Plain delegate properties rather than events, so only one handler is stored; assigning a
        /// new one replaces the previous handler.
        /// </summary>
        public TreeGridCellPdfExportingEventHandler CellsExportingEventHandler
        { get; set; }

        public TreeGridPdfHeaderFooterEventHandler PageHeaderFooterEventHandler
        { get; set; }
        #endregion
    }
}
