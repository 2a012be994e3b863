/*
 * Tests for the bitmap helpers: grey scale, multiply and screen blends, rotation, resizing, and
 * conversion of SVG and icon data to PNG. Each test builds solid-colour bitmaps with Filled, so a
 * single pixel shows the result of the per-channel arithmetic. Expected values are worked out from
 * the input colours.
 */
using System.Drawing;
using System.IO;
using System.Text;
using Xunit;

namespace Folio.Win.Tests
{
    // The picture helpers of DrawControls and ModifyControls.
    public class ImageHelperTests
    {
        /// <summary>
        /// Returns a new bitmap of the given size with every pixel set to one colour; the Graphics
        /// object is disposed once the fill is done.
        /// </summary>
        static Bitmap Filled(int width, int height, Color color)
        {
            var bitmap = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }

        [Fact]
        public void GreyIsTheNtscLuminanceOfEachPixel()
        {
            Bitmap grey = new DrawControls().GrayScaleFilter(Filled(3, 2, Color.FromArgb(255, 0, 0)));

            Assert.Equal(new Size(3, 2), grey.Size);
            // Pure red has luminance 0.299 × 255 = 76.2, which truncates to 76 in all three
            // channels.
            Assert.Equal(Color.FromArgb(76, 76, 76).ToArgb(), grey.GetPixel(2, 1).ToArgb());
        }

        [Fact]
        public void BlendsMultiplyOrScreenTheChannels()
        {
            var drawControls = new DrawControls();
            Bitmap baseImage = Filled(4, 4, Color.FromArgb(200, 100, 0));

            // The top picture is scaled to the base size before multiplying: 200 * 128 / 255 = 100.
            Bitmap multiplied = drawControls.MultiplyBlend(baseImage, Filled(2, 2, Color.FromArgb(128, 255, 255)));
            Assert.Equal(new Size(4, 4), multiplied.Size);
            // The green channel gives 100 × 255 / 255 = 100, and the blue channel 0 × 255 / 255 =
            // 0.
            Assert.Equal(Color.FromArgb(100, 100, 0).ToArgb(), multiplied.GetPixel(2, 2).ToArgb());

            // Screen is cut to the area both share: 255 - 155 * 155 / 255 = 161.
            Bitmap screened = drawControls.ScreenBlend(Filled(4, 3, Color.FromArgb(100, 100, 100)), Filled(2, 5, Color.FromArgb(100, 0, 255)));
            Assert.Equal(new Size(2, 3), screened.Size);
            // Red 255 − 155 × 155 / 255 = 160.8 rounds to 161, green 255 − 155 × 255 / 255 = 100,
            // and blue 255 − 155 × 0 / 255 = 255; the size is the smaller width 2 by the smaller
            // height 3.
            Assert.Equal(Color.FromArgb(161, 100, 255).ToArgb(), screened.GetPixel(1, 2).ToArgb());
        }

        [Fact]
        public void RotationTurnsAboutTheCentreOnTheSameCanvas()
        {
            Bitmap source = Filled(10, 10, Color.White);
            source.SetResolution(96, 96);
            source.SetPixel(1, 1, Color.Black);

            Bitmap rotated = new DrawControls().RotateImage(source, 90f);

            Assert.Equal(new Size(10, 10), rotated.Size);
            // Clockwise by 90 degrees: the top-left corner goes to the top-right.
            Assert.Equal(Color.Black.ToArgb(), rotated.GetPixel(8, 1).ToArgb());
            // The centre of pixel (1, 1) is (1.5, 1.5), or (−3.5, −3.5) from the centre (5, 5); a
            // clockwise turn gives (3.5, −3.5), which is pixel (8, 1), so the old spot is left
            // white.
            Assert.Equal(Color.White.ToArgb(), rotated.GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public void ResizingFitsTheGivenSizeOrTheContainerWidth()
        {
            // ResizeBitmap takes the size as given, whatever the aspect.
            Assert.Equal(new Size(7, 30), DrawControls.ResizeBitmap(Filled(20, 10, Color.Red), 7, 30).Size);

            var modifyControls = new ModifyControls();
            using (var container = new System.Windows.Forms.Panel { Width = 400, Height = 1000 })
            {
                // resizeImage shrinks to the container's width and keeps the aspect ratio...
                Assert.Equal(new Size(400, 300), modifyControls.resizeImage(Filled(800, 600, Color.Red), container).Size);
                // ...and hands back a picture that already fits unchanged.
                Image small = Filled(300, 200, Color.Red);
                // Assert.Same checks that the very same instance is returned, not a copy of equal
                // size.
                Assert.Same(small, modifyControls.resizeImage(small, container));
            }
        }

        [Fact]
        public void SvgAndIconsBecomePng()
        {
            string svg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"30\" height=\"20\"><rect width=\"30\" height=\"20\" fill=\"red\"/></svg>";
            Image png = new ModifyControls().ConvertSVGtoPNG(new MemoryStream(Encoding.UTF8.GetBytes(svg)));
            // The PNG takes its size from the SVG's width and height attributes.
            Assert.Equal(new Size(30, 20), png.Size);

            byte[] icon;
            using (var stream = new MemoryStream())
            {
                // GetHicon turns the bitmap into an icon handle, and saving that icon gives real
                // icon-format bytes to convert.
                Icon.FromHandle(Filled(16, 16, Color.Blue).GetHicon()).Save(stream);
                icon = stream.ToArray();
            }
            byte[] converted = new DrawControls().ConvertIconToPngByteArray(icon);
            // Only the first four bytes of the output are compared, against the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, System.Linq.Enumerable.Take(converted, 4));

            // Bytes that are no icon give null, not an exception.
            Assert.Null(new DrawControls().ConvertIconToPngByteArray(new byte[] { 1, 2, 3 }));
        }
    }
}
