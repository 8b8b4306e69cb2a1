namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Discrete singleton descriptor for the number of impedance samples of a channel.
    /// </summary>
    public sealed class ImpedenceNumberOfSamplesStateDescriptor : Audio.Components.Descriptors.DiscreteStateDescriptor
    {
        public static ImpedenceNumberOfSamplesStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Impedance Samples";
            }
        }

        public override string Description
        {
            get
            {
                return "Number of impedance samples";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly ImpedenceNumberOfSamplesStateDescriptor _Instance = new ImpedenceNumberOfSamplesStateDescriptor();
        }

        private ImpedenceNumberOfSamplesStateDescriptor() : base()
        {
        }
    }
}
