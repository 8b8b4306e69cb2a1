namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the signal presence on a digital input stream.
    /// </summary>
    public sealed class DigitalInputSignalPresenceStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static DigitalInputSignalPresenceStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Digital input signal presence";
            }
        }

        public override string Description
        {
            get
            {
                return "Digital input signal presence";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DigitalInputSignalPresenceStateDescriptor _Instance = new DigitalInputSignalPresenceStateDescriptor();
        }

        private DigitalInputSignalPresenceStateDescriptor() : base()
        {
        }
    }
}
