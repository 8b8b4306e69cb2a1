namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the frequencies of a channel's impedance samples.
    /// </summary>
    public sealed class ImpedenceFrequencyStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    {
        public static ImpedenceFrequencyStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Impedance Frequencies";
            }
        }

        public override string Description
        {
            get
            {
                return "Frequencies of the impedance samples";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly ImpedenceFrequencyStateDescriptor _Instance = new ImpedenceFrequencyStateDescriptor();
        }

        private ImpedenceFrequencyStateDescriptor() : base()
        {
        }
    }
}
