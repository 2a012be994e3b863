/*
 * Builds rounded-rectangle outlines as GraphicsPath objects: four quarter-circle corner arcs
 * joined by straight edges, with an optional bowed bottom edge. Two helpers fill or stroke such a
 * path with anti-aliasing and hand the path back. Paths returned here are not disposed by this
 * class, so the caller owns them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Core
{
    public class RoundedRectangle
    {
        /// <summary>
        /// Conventional shape: the bottom edge is a straight line.
        /// </summary>
        public static GraphicsPath DrawRoundedRectanglePath(Rectangle rect, int radius)
        {
            return DrawRoundedRectanglePath(rect, radius, false);
        }
        /// <summary>
        /// Creates the outline of a rectangle with rounded corners.
        /// </summary>
        /// <param name="rect">The rectangle boundaries.</param>
        /// <param name="radius">The desired radius, in pixels.</param>
        /// <param name="dropStyle">True to draw a bowed Drop style, 
        /// false to draw a conventional rectangle.</param>
        public static GraphicsPath DrawRoundedRectanglePath(Rectangle rect, int radius, bool dropStyle)
        {
            int left    = rect.X;
            int top     = rect.Y;
            int width   = rect.Width;
            int height  = rect.Height;
            int right   = left + width;
            int bottom  = top + height;
            int right_  = right - radius;
            int bottom_ = bottom - radius;
            int left_   = left + radius;
            int top_    = top + radius;
            int diameter = radius * 2;
            int right2  = right - diameter;
            int bottom2 = bottom - diameter;
            // Both Bezier control points sit at (_x_, _y_): the horizontal middle, one twentieth
            // of the height above the bottom. Example: rect (0,0,100,40) with radius 5 gives _x_ =
            // 50 and _y_ = 38, so the bottom edge runs from (95,40) to (5,40) and rises to 38.5 at
            // its middle.
            int _x_     = left + width / 2;
            int _y_     = bottom - height / 20;

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            // With a zero radius the arcs are skipped and the straight edges alone trace a plain
            // rectangle.
            if (diameter > 0)
            {
                // Corners go clockwise from top-left, each arc sweeping 90 degrees; GraphicsPath
                // joins consecutive segments of a figure, so arcs and lines form one closed
                // outline.
                path.AddArc(left, top, diameter, diameter, 180, 90);     // TL
            }
            path.AddLine(      left_, top,     right_, top      );
            if (diameter > 0)
            {
                path.AddArc(right2, top, diameter, diameter, 270, 90);     // TR
            }
            path.AddLine(      right,  top_,   right,  bottom_  );
            if (diameter > 0)
            {
                path.AddArc(right2, bottom2, diameter, diameter, 0, 90);     // BR
            }
            if (dropStyle)
            {
                path.AddBezier(right_, bottom, _x_, _y_, _x_, _y_, left_, bottom);
            }
            else
            {
                path.AddLine(   right_, bottom, left_,   bottom   );
            }

            if (diameter > 0)
            {
                path.AddArc(left, bottom2, diameter, diameter, 90, 90);     // BL
            }
            path.AddLine(       left,   bottom_, left,   top_    );
            path.CloseFigure();
            return path;
        }

        public static GraphicsPath DrawFilledRoundedRectangle(Graphics graphics, Brush rectBrush, Rectangle rect, int radius)
        {
            GraphicsPath gPath = DrawRoundedRectanglePath(rect, radius);
            // Anti-aliasing is switched on only for this fill and the previous mode is restored,
            // leaving the caller's Graphics settings as they were.
            SmoothingMode saveMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.FillPath(rectBrush, gPath);
            graphics.SmoothingMode = saveMode;
            return gPath;
        }



        public static GraphicsPath DrawRoundedRectangle(Graphics graphics, Pen pen, Rectangle rect, int radius)
        {
            // Same pattern as the fill helper, but strokes the non-drop outline with the pen.
            GraphicsPath gPath = DrawRoundedRectanglePath(rect, radius);
            SmoothingMode saveMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawPath(pen, gPath);
            graphics.SmoothingMode = saveMode;
            return gPath;
        }
    }
}
