/*
 * Plain two-dimensional position with X and Y coordinates as doubles.
 */
namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics
{
    public class PointJson
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
