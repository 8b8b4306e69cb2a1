namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the signal presence of the right digital input.
    /// </summary>
    public sealed class SignalPresenceRightDigitalStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static SignalPresenceRightDigitalStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Right Digital Signal Presence";
            }
        }

        public override string Description
        {
            get
            {
                return "Signal presence on the right digital input";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly SignalPresenceRightDigitalStateDescriptor _Instance = new SignalPresenceRightDigitalStateDescriptor();
        }

        private SignalPresenceRightDigitalStateDescriptor() : base()
        {
        }
    }
}
