namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Numerical singleton descriptor for the total headroom of an output channel.
    /// </summary>
    public sealed class DSP4TotalHeadRoomStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static DSP4TotalHeadRoomStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Total Headroom";
            }
        }

        public override string Description
        {
            get
            {
                return "Headroom left before the channel's limiters act";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4TotalHeadRoomStateDescriptor _Instance = new DSP4TotalHeadRoomStateDescriptor();
        }

        private DSP4TotalHeadRoomStateDescriptor() : base()
        {
        }
    }
}
