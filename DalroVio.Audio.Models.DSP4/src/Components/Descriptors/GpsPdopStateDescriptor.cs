namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Numerical singleton descriptor for the position dilution of precision of the GPS fix.
    /// </summary>
    public sealed class GpsPdopStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static GpsPdopStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "GPS PDOP";
            }
        }

        public override string Description
        {
            get
            {
                return "Position dilution of precision of the GPS fix";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly GpsPdopStateDescriptor _Instance = new GpsPdopStateDescriptor();
        }

        private GpsPdopStateDescriptor() : base()
        {
        }
    }
}
