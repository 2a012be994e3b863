// Stand-in for GMap.NET.Core (map positions and tile providers): only the members that Folio.Win calls.
// No tile server is reached: a provider here only names where tiles would come from.

namespace GMap.NET
{
    /// <summary>A point on the map, latitude first and longitude second.</summary>
    public struct PointLatLng
    {
        private readonly double lat;
        private readonly double lng;

        public PointLatLng(double lat, double lng)
        {
            this.lat = lat;
            this.lng = lng;
        }
    }
}

namespace GMap.NET.MapProviders
{
    /// <summary>Where a map control's tiles come from.</summary>
    public abstract class GMapProvider
    {
    }

    /// <summary>The Bing Maps tiles; one shared instance.</summary>
    public sealed class BingMapProvider : GMapProvider
    {
        public static readonly BingMapProvider Instance = new BingMapProvider();

        private BingMapProvider()
        {
        }
    }
}
