namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the signal presence of the left digital input.
    /// </summary>
    public sealed class SignalPresenceLeftDigitalStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static SignalPresenceLeftDigitalStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Left Digital Signal Presence";
            }
        }

        public override string Description
        {
            get
            {
                return "Signal presence on the left digital input";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly SignalPresenceLeftDigitalStateDescriptor _Instance = new SignalPresenceLeftDigitalStateDescriptor();
        }

        private SignalPresenceLeftDigitalStateDescriptor() : base()
        {
        }
    }
}
