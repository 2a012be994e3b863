using System.Collections.Generic;
using Folio.SharedDataStructure;

namespace Core
{
    /// <summary>
    /// Members of BaseCore that the files of its running apps (BaseCore.RunAppAndQueueLines.cs to BaseCore.KeyboardShortcuts.cs) use and no file
    /// declared, written from their callers.
    /// </summary>
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// The minute, hour and day clock of each running app, by its running ID; closing or
        /// restarting the app unsubscribes, disposes and removes its clock.
        /// </summary>
        public static Dictionary<int, MidnightNotifier> MidnightNotifierDictionary = new Dictionary<int, MidnightNotifier>();

        /// <summary>
        /// The image scaled to the panel and cut to a rectangle with rounded corners of the radius,
        /// as SetAppPanelRoundedImageBitmap draws it, returned instead of set on the panel.
        /// </summary>
        private Bitmap SetAppPanelRoundedImageBitmapReturn(Control panel, Bitmap image, int radius)
        {
            var rounded = new Bitmap(panel.Width, panel.Height);
            using (Graphics graphics = Graphics.FromImage(rounded))
            using (var brush = new TextureBrush(new Bitmap(image, panel.Width, panel.Height)))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                RoundRectangle.FillRoundedRectangle(graphics, brush, new Rectangle(0, 0, panel.Width, panel.Height), radius);
            }
            return rounded;
        }
    }
}
