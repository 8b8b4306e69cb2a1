namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for the fix status of the board's GPS receiver.
    /// </summary>
    public sealed class GpsFixStatusStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static GpsFixStatusStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "GPS Fix Status";
            }
        }

        public override string Description
        {
            get
            {
                return "Fix status of the GPS receiver";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly GpsFixStatusStateDescriptor _Instance = new GpsFixStatusStateDescriptor();
        }

        private GpsFixStatusStateDescriptor() : base()
        {
        }
    }
}
