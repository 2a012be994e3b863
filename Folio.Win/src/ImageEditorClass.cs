using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Folio.Win
{
    /// <summary>Drawing helpers for app pictures: rounded rectangles and chat bubbles.</summary>
    public static class ImageEditorClass
    {
        /// <summary>Fills a rectangle whose corners are arcs of cornerRadius (0 gives square corners).</summary>
        public static void FillRoundedRectangle(Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius)
        {
            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
            {
                graphics.FillPath(brush, path);
            }
        }

        /// <summary>As above, then outlines the shape with pen when one is given.</summary>
        public static void FillRoundedRectangle(Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius, Pen pen)
        {
            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
            {
                graphics.FillPath(brush, path);
                if (pen != null)
                    graphics.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Draws text in a rounded bubble filled with bubbleBrush. alignment 2 puts the bubble's
        /// right edge at point (own messages), any other value its left edge; point.Y is its top.
        /// </summary>
        public static void DrawChatBubble(Graphics graphics, string text, Font font, Brush textBrush, Brush bubbleBrush, Point point, int alignment, StringFormat format)
        {
            const int padding = 8;
            SizeF textSize = graphics.MeasureString(text, font);
            int width = (int)Math.Ceiling(textSize.Width) + 2 * padding;
            int height = (int)Math.Ceiling(textSize.Height) + 2 * padding;
            Rectangle bubble = new Rectangle(alignment == 2 ? point.X - width : point.X, point.Y, width, height);
            FillRoundedRectangle(graphics, bubbleBrush, bubble, Math.Min(padding * 2, height / 2));
            RectangleF textArea = new RectangleF(bubble.X + padding, bubble.Y + padding, width - 2 * padding, height - 2 * padding);
            graphics.DrawString(text, font, textBrush, textArea, format);
        }

        static GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            if (radius <= 0)
            {
                path.AddRectangle(bounds);
                return path;
            }
            int diameter = radius * 2;
            Rectangle arc = new Rectangle(bounds.Location, new Size(diameter, diameter));
            path.AddArc(arc, 180, 90);
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
