namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Numerical singleton descriptor for the latitude the board's GPS receiver reports.
    /// </summary>
    public sealed class GpsLatitudeStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static GpsLatitudeStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "GPS Latitude";
            }
        }

        public override string Description
        {
            get
            {
                return "Latitude of the board in degrees";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly GpsLatitudeStateDescriptor _Instance = new GpsLatitudeStateDescriptor();
        }

        private GpsLatitudeStateDescriptor() : base()
        {
        }
    }
}
