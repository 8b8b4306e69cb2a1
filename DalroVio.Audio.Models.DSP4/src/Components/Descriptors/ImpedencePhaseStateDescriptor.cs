namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the phases of a channel's impedance samples.
    /// </summary>
    public sealed class ImpedencePhaseStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    {
        public static ImpedencePhaseStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Impedance Phases";
            }
        }

        public override string Description
        {
            get
            {
                return "Phases of the impedance samples";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly ImpedencePhaseStateDescriptor _Instance = new ImpedencePhaseStateDescriptor();
        }

        private ImpedencePhaseStateDescriptor() : base()
        {
        }
    }
}
