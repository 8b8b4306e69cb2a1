namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Numerical singleton descriptor for the sample rate a digital input reports.
    /// </summary>
    public sealed class DigitalInputFrequencyStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static DigitalInputFrequencyStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Digital Input Frequency";
            }
        }

        public override string Description
        {
            get
            {
                return "Sample rate of the digital input";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DigitalInputFrequencyStateDescriptor _Instance = new DigitalInputFrequencyStateDescriptor();
        }

        private DigitalInputFrequencyStateDescriptor() : base()
        {
        }
    }
}
