/*
 * Checks the helpers that turn sources into images and documents: decoding inline base64 images
 * with or without a data prefix, reading their format, recognizing web addresses, cropping a
 * bitmap and stamping an image onto a PDF. The PDF fact builds a two-page document and an 8 × 8
 * PNG in memory with iTextSharp and System.Drawing. It then stamps the PNG through ModifyControls
 * and reads the result back to check which pages gained an image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Folio.Win.Tests
{
    // Sources the controls take pictures and documents from.
    public class SourceTests
    {
        [Fact]
        public void InlineImagesAreReadFromTheirDataPrefix()
        {
            Assert.Equal(new byte[] { 1, 2, 3 }, DrawControls.ConvertBase64ToByteArray("data:image/png;base64,AQID"));
            // The same bytes come back with and without the data prefix, so the prefix is stripped
            // when present and is optional.
            Assert.Equal(new byte[] { 1, 2, 3 }, DrawControls.ConvertBase64ToByteArray("AQID"));

            Assert.Equal("png", DrawControls.GetImageFormatFromBase64("data:image/png;base64,AQID"));
            Assert.Equal("jpeg", DrawControls.GetImageFormatFromBase64("data:image/jpeg;base64,AQID"));
            // A format other than png or jpeg gives null, and so does a string with no data prefix
            // at all.
            Assert.Null(DrawControls.GetImageFormatFromBase64("data:image/webp;base64,AQID"));
            Assert.Null(DrawControls.GetImageFormatFromBase64("AQID"));

            // Only absolute http(s) addresses are web sources.
            Assert.True(DrawControls.isValidURI("https://example.org/a.png"));
            Assert.False(DrawControls.isValidURI("ftp://example.org/a.png"));
            Assert.False(DrawControls.isValidURI("images/a.png"));
        }

        [Fact]
        public void CroppingCopiesTheSectionToTheOrigin()
        {
            var source = new Bitmap(10, 10);
            source.SetPixel(6, 4, Color.Red);

            // The crop starts at (5, 3), so source pixel (6, 4) lands at (6 − 5, 4 − 3) = (1, 1)
            // in the result.
            Bitmap cropped = DrawControls.CropImage(source, new Rectangle(5, 3, 4, 2));

            Assert.Equal(new Size(4, 2), cropped.Size);
            Assert.Equal(Color.Red.ToArgb(), cropped.GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public void AnImageIsStampedOnTheFirstPageOfAPdf()
        {
            byte[] pdf;
            using (var stream = new MemoryStream())
            {
                var document = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new iTextSharp.text.Paragraph("page one"));
                document.NewPage();
                document.Add(new iTextSharp.text.Paragraph("page two"));
                document.Close();
                pdf = stream.ToArray();
            }
            byte[] png;
            using (var stream = new MemoryStream())
            {
                new Bitmap(8, 8).Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }

            // The four numbers are passed as given; the checks below only look at which pages
            // carry an image, not where it sits.
            byte[] stamped = new ModifyControls().pdfFromStreamToByteArray(pdf, png, 10, 20, 30, 40);
            // No font line (id 0): the text keeps its size, in the default family (with no font files here, none).
            var texts = new ModifyControls();
            texts.modifyPDFTextFont(0, 1);
            Assert.Equal(10f, texts.globalPDF_BaseFontSize);

            using (var reader = new iTextSharp.text.pdf.PdfReader(stamped))
            {
                // Stamping keeps both pages but adds the image to page 1 only.
                Assert.Equal(2, reader.NumberOfPages);
                Assert.True(HasImage(reader, 1));
                Assert.False(HasImage(reader, 2));
            }
        }

        /// <summary>
        /// A page counts as having an image when its resources hold a non-empty XObject dictionary;
        /// a missing resources or XObject dictionary counts as none.
        /// </summary>
        static bool HasImage(iTextSharp.text.pdf.PdfReader reader, int page)
        {
            var resources = reader.GetPageN(page).GetAsDict(iTextSharp.text.pdf.PdfName.Resources);
            var objects = resources?.GetAsDict(iTextSharp.text.pdf.PdfName.Xobject);
            return objects != null && objects.Size > 0;
        }
    }
}
