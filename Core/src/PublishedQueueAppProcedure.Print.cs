using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

namespace Core
{
    /// <summary>
    /// What the published app's print and image commands hand on to the next command: the queued
    /// print text (EndDocument prints it), the line to print, the document text and font, and the
    /// bytes of the last picture made (DrawPNG).
    /// </summary>
    public static partial class PublishedQueueAppProcedure
    {
        // Queued text: one entry per text, each with its font and place; printtextCount says how many are queued.
        public static bool printTextFlag;
        public static int printtextCount;
        public static Queue<string> printTextString = new Queue<string>();
        public static Queue<string> QfontName = new Queue<string>();
        public static Queue<double> QsetFontSize = new Queue<double>();
        public static Queue<FontStyle> QfontStyle = new Queue<FontStyle>();
        public static Queue<double> printTextX1 = new Queue<double>();
        public static Queue<double> printTextY1 = new Queue<double>();

        // A line to print, its colour and its two ends.
        public static bool printLineFlag;
        public static int printLineRed, printLineGreen, printLineBlue;
        public static double printLineX1, printLineY1, printLineX2, printLineY2;

        // The document text printed when neither text nor line is queued, and its font and colour.
        public static string beginDocumentText, fontName;
        public static double setFontSize;
        public static int setFontRed, setFontGreen, setFontBlue;

        // The encoded bytes of the last picture made.
        public static byte[] data;

        /// <summary>A width by height bitmap filled with white.</summary>
        public static Bitmap DrawFilledRectangle(int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.FillRectangle(Brushes.White, 0, 0, width, height);
            }
            return bitmap;
        }

        /// <summary>The image encoded as PNG.</summary>
        public static byte[] ImageToByte(Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
