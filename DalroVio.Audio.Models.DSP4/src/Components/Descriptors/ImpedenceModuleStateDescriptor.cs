namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the magnitudes of a channel's impedance samples.
    /// </summary>
    public sealed class ImpedenceModuleStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    {
        public static ImpedenceModuleStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Impedance Magnitudes";
            }
        }

        public override string Description
        {
            get
            {
                return "Magnitudes of the impedance samples";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly ImpedenceModuleStateDescriptor _Instance = new ImpedenceModuleStateDescriptor();
        }

        private ImpedenceModuleStateDescriptor() : base()
        {
        }
    }
}
