namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the presence of a digital input.
    /// </summary>
    public sealed class DigitalInputPresenceStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static DigitalInputPresenceStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Digital Input Presence";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the digital input is present";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DigitalInputPresenceStateDescriptor _Instance = new DigitalInputPresenceStateDescriptor();
        }

        private DigitalInputPresenceStateDescriptor() : base()
        {
        }
    }
}
