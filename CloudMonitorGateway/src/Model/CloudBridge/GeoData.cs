/*
 * Holds location details as separate strings: city, country, Loc, postal code, region and time
 * zone.
 */
namespace CloudMonitorGateway.Model.CloudBridge
{
    internal class GeoData
    {
        public string City { get; set; }

        public string Country { get; set; }

        public string Loc { get; set; }

        public string Postal { get; set; }

        public string Region { get; set; }

        public string Timezone { get; set; }
    }
}
