namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Numerical singleton descriptor for the longitude the board's GPS receiver reports.
    /// </summary>
    public sealed class GpsLongitudeStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static GpsLongitudeStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "GPS Longitude";
            }
        }

        public override string Description
        {
            get
            {
                return "Longitude of the board in degrees";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly GpsLongitudeStateDescriptor _Instance = new GpsLongitudeStateDescriptor();
        }

        private GpsLongitudeStateDescriptor() : base()
        {
        }
    }
}
