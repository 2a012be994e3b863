// Stand-in for PdfiumViewer (a PDF viewer control over the native pdfium renderer): only the members that Folio.Win and Core call.
// A renderer: the viewer holds its document and draws nothing.
using System.Text;

namespace PdfiumViewer
{
    /// <summary>A PDF file read into memory.</summary>
    public class PdfDocument
    {
        private readonly byte[] content;

        private PdfDocument(byte[] content)
        {
            this.content = content;
        }

        /// <summary>Reads the file at path; throws when it cannot be read or is not a PDF (no "%PDF-" header).</summary>
        public static PdfDocument Load(string path)
        {
            byte[] content = File.ReadAllBytes(path);
            if (content.Length < 5 || Encoding.ASCII.GetString(content, 0, 5) != "%PDF-")
                throw new InvalidDataException("Not a PDF file: " + path);
            return new PdfDocument(content);
        }
    }

    /// <summary>A control that shows a PdfDocument (here: holds it) with an optional toolbar.</summary>
    public class PdfViewer : Control
    {
        public bool ShowToolbar { get; set; } = true;

        public PdfDocument Document { get; set; }
    }
}
