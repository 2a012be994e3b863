using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Folio.Win
{
    /// <summary>
    /// A Gaussian blur of a picture: two passes (rows, then columns) with a kernel of the given
    /// radius; edge pixels repeat outwards. The source picture is left unchanged.
    /// </summary>
    public class GaussianBlur
    {
        readonly int width;
        readonly int height;
        readonly int[] pixels;

        public GaussianBlur(Bitmap image)
        {
            width = image.Width;
            height = image.Height;
            pixels = new int[width * height];
            using (Bitmap argb = image.Clone(new Rectangle(0, 0, width, height), PixelFormat.Format32bppArgb))
            {
                BitmapData data = argb.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                for (int row = 0; row < height; row++)
                    Marshal.Copy(data.Scan0 + row * data.Stride, pixels, row * width, width);
                argb.UnlockBits(data);
            }
        }

        public Bitmap Process(int radius)
        {
            double[] kernel = Kernel(radius);
            int[] blurred = Pass(Pass(pixels, kernel, 1, width), kernel, width, height);
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int row = 0; row < height; row++)
                Marshal.Copy(blurred, row * width, data.Scan0 + row * data.Stride, width);
            result.UnlockBits(data);
            return result;
        }

        /// <summary>Weights for -radius..radius with sigma radius/3, summing to 1.</summary>
        static double[] Kernel(int radius)
        {
            double sigma = Math.Max(radius / 3.0, 0.5);
            double[] kernel = new double[2 * radius + 1];
            double sum = 0;
            for (int i = -radius; i <= radius; i++)
                sum += kernel[i + radius] = Math.Exp(-(i * i) / (2 * sigma * sigma));
            for (int i = 0; i < kernel.Length; i++)
                kernel[i] /= sum;
            return kernel;
        }

        /// <summary>
        /// Blurs along one axis: step is the index distance of neighbours (1 along a row, width
        /// along a column) and length the number of pixels on that axis.
        /// </summary>
        int[] Pass(int[] source, double[] kernel, int step, int length)
        {
            int radius = kernel.Length / 2;
            int[] target = new int[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                int position = step == 1 ? i % width : i / width;
                double a = 0, r = 0, g = 0, b = 0;
                for (int k = -radius; k <= radius; k++)
                {
                    int offset = Math.Min(Math.Max(position + k, 0), length - 1) - position;
                    int pixel = source[i + offset * step];
                    double w = kernel[k + radius];
                    a += w * ((pixel >> 24) & 0xFF);
                    r += w * ((pixel >> 16) & 0xFF);
                    g += w * ((pixel >> 8) & 0xFF);
                    b += w * (pixel & 0xFF);
                }
                target[i] = ((int)Math.Round(a) << 24) | ((int)Math.Round(r) << 16) | ((int)Math.Round(g) << 8) | (int)Math.Round(b);
            }
            return target;
        }
    }
}
