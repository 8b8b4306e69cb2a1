namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Numerical singleton descriptor for the altitude the board's GPS receiver reports.
    /// </summary>
    public sealed class GpsAltitudeStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static GpsAltitudeStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "GPS Altitude";
            }
        }

        public override string Description
        {
            get
            {
                return "Altitude of the board";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly GpsAltitudeStateDescriptor _Instance = new GpsAltitudeStateDescriptor();
        }

        private GpsAltitudeStateDescriptor() : base()
        {
        }
    }
}
