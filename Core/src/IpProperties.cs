namespace Core
{
    /// <summary>
    /// The geolocation service's JSON answer (BaseCore.GetIPGeoLocation); Status is "fail" for an
    /// address it cannot place.
    /// </summary>
    public class IpProperties
    {
        public string Status { get; set; }
    }
}
