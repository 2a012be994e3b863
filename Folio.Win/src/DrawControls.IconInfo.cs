/*
 * Holds the parts of an icon or cursor: whether it is an icon, its hotspot, and mask and colour
 * bitmap handles.
 */
using Folio.Win.Properties;
using static QRCoder.PayloadGenerator;

namespace Folio.Win
{
    public partial class DrawControls
    {
        public struct IconInfo
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public nint hbmMask;
            public nint hbmColor;
        };
    }
}
