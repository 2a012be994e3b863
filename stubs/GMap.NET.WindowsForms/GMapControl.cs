// Stand-in for GMap.NET.WindowsForms (the WinForms map control): only the members that Folio.Win and Core call.
// Map tiles come from a server that is not here: the control keeps its provider, position and zoom and draws no tiles.
using GMap.NET;
using GMap.NET.MapProviders;

namespace GMap.NET.WindowsForms
{
    public class GMapControl : Control
    {
        private double zoom = 1;

        public GMapProvider MapProvider { get; set; }

        public PointLatLng Position { get; set; }

        /// <summary>The zoom range; 1 to 18 until a caller sets it.</summary>
        public int MinZoom { get; set; } = 1;

        public int MaxZoom { get; set; } = 18;

        /// <summary>The zoom level, held within MinZoom..MaxZoom.</summary>
        public double Zoom
        {
            get => zoom;
            set => zoom = Math.Max(MinZoom, Math.Min(MaxZoom, value));
        }

        /// <summary>When true, the mouse wheel zooms in and out one level per notch.</summary>
        public bool MouseWheelZoomEnabled { get; set; }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (MouseWheelZoomEnabled && e.Delta != 0)
                Zoom += Math.Sign(e.Delta);
        }
    }
}
