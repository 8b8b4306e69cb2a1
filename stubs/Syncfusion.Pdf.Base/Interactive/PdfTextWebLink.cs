// Stand-in for Syncfusion.Pdf.Interactive.PdfTextWebLink: a text that links to a web address.
namespace Syncfusion.Pdf.Interactive
{
    public class PdfTextWebLink
    {
        public string Text { get; set; }

        public string Url { get; set; }

        // the plain-text document shows a link cell by its text
        public override string ToString() => Text;
    }
}
