using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Core
{
    /// <summary>
    /// Extension methods on Graphics that build a rounded path, use it once and dispose it.
    /// </summary>
    public static class RoundRectangle
    {

        /// <summary>
        /// Draws the outline of a rounded rectangle.
        /// </summary>
        /// <remarks>
        /// This method is ideal for drawing a bubble border.
        /// </remarks>
        /// <param name="graphics">The canvas to be used to draw the border.</param>
        /// <param name="pen">The pen to be used to draw the border.</param>
        /// <param name="bounds">The boundaries of the rounded rectangle.</param>
        /// <param name="cornerRadius">The corner radius.</param>
        public static void DrawRoundedRectangle(this Graphics graphics, Pen pen, Rectangle bounds, int cornerRadius)
        {
            // The arguments are checked before any GraphicsPath is allocated.
            if (graphics == null)
                throw new ArgumentNullException("graphics");
            if (pen == null)
                throw new ArgumentNullException("pen");

            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
            {
                graphics.DrawPath(pen, path);
            }
        }


        /// <summary>
        ///  Draws a filled rounded rectangle.
        /// </summary>
        /// <remarks>
        /// This method is ideal for drawing a button.
        /// </remarks>
        /// <param name="graphics">The canvas to be used to fill.</param>
        /// <param name="brush">The brush to be used to fill.</param>
        /// <param name="bounds">The boundaries of the rounded rectangle.</param>
        /// <param name="cornerRadius">The corner radius.</param>
        public static void FillRoundedRectangle(this Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius)
        {
            if (graphics == null)
                throw new ArgumentNullException("graphics");
            if (brush == null)
                throw new ArgumentNullException("brush");

            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
            {
                graphics.FillPath(brush, path);
            }
        }


        /// <summary>
        /// Produces a path that represents a rounded rectangle.
        /// </summary>
        /// <param name="bounds">The boundaries of the rounded rectangle.</param>
        /// <param name="radius">The corner radius.</param>
        /// <returns>A path that represents a rounded rectangle.</returns>
        public static GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            // Each corner arc sits in a diameter-sized square. Radius 5 gives 10x10 squares, and
            // when the diameter exceeds the width or height, the arcs overlap.
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);
            GraphicsPath path = new GraphicsPath();

            // Radius 0 would give zero-size arcs, so a plain rectangle is used instead.
            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }

            // top left arc  
            path.AddArc(arc, 180, 90);

            // top right arc  
            arc.X = bounds.Right - diameter;
            // Arcs go clockwise, and GraphicsPath joins consecutive arcs with straight lines, so
            // the top, right and bottom edges need no AddLine.
            path.AddArc(arc, 270, 90);

            // bottom right arc
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // bottom left arc 
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            // Closing adds the left edge back to the start of the first arc.
            path.CloseFigure();
            // The caller owns the returned path and must dispose it.
            return path;
        }


    }

}
