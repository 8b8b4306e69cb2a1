namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the signal presence of an output channel.
    /// </summary>
    public sealed class DSP4SignalPresenceStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static DSP4SignalPresenceStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Signal Presence";
            }
        }

        public override string Description
        {
            get
            {
                return "Signal presence on the channel";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4SignalPresenceStateDescriptor _Instance = new DSP4SignalPresenceStateDescriptor();
        }

        private DSP4SignalPresenceStateDescriptor() : base()
        {
        }
    }
}
