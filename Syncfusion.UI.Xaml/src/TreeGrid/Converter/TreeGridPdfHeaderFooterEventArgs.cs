using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.UI.Xaml.Grid;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents the PageHeaderFooterEventArgs which contains page information.
    /// </summary>
    public sealed class TreeGridPdfHeaderFooterEventArgs : GridEventArgs
    {
        private PdfPage _pdfPage;

        /// <summary>
        /// Initializes a new instance of the TreeGridPdfHeaderFooterEventArgs class.
        /// </summary>
        public TreeGridPdfHeaderFooterEventArgs(SfTreeGrid treeGrid, PdfPage pdfPage, PdfDocumentTemplate pdfDocumentTemplate)
            : base(treeGrid)
        {
            // Set through the internal setter, so handlers can read the page but cannot swap it
            // for another.
            this.PdfPage = pdfPage;
            // The template is fixed at construction; handlers draw their headers and footers into
            // it rather than replacing it.
            this.PdfDocumentTemplate = pdfDocumentTemplate;
        }

        /// <summary>
        /// Gets or sets the PDF page.
        /// </summary>
        /// <value>
        /// The PDF page.
        /// </value>
        public PdfPage PdfPage
        {
            get
            {
                return _pdfPage;
            }
            internal set
            {
                this._pdfPage = value;
            }
        }

        /// <summary>
        /// Gets or sets the PDF document template.
        /// </summary>
        /// <value>
        /// The PDF document template.
        /// </value>
        public PdfDocumentTemplate PdfDocumentTemplate { get; private set; }
    }
}
