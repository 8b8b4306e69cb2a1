namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Gain singleton descriptor for the trim applied to the digital input.
    /// </summary>
    public sealed class DSP4DigitalGainTrimStateDescriptor : Audio.Components.Descriptors.GainStateDescriptor
    {
        public static DSP4DigitalGainTrimStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Digital Gain Trim";
            }
        }

        public override string Description
        {
            get
            {
                return "Gain trim of the digital input";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4DigitalGainTrimStateDescriptor _Instance = new DSP4DigitalGainTrimStateDescriptor();
        }

        private DSP4DigitalGainTrimStateDescriptor() : base()
        {
        }
    }
}
