namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the signal presence of the analog input.
    /// </summary>
    public sealed class SignalPresenceAnalogStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static SignalPresenceAnalogStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Analog Signal Presence";
            }
        }

        public override string Description
        {
            get
            {
                return "Signal presence on the analog input";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly SignalPresenceAnalogStateDescriptor _Instance = new SignalPresenceAnalogStateDescriptor();
        }

        private SignalPresenceAnalogStateDescriptor() : base()
        {
        }
    }
}
