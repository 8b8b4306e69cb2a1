namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Discrete singleton descriptor for the number of the preset in use.
    /// </summary>
    public sealed class DSP4PresetNumberStateDescriptor : Audio.Components.Descriptors.DiscreteStateDescriptor
    {
        public static DSP4PresetNumberStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Preset Number";
            }
        }

        public override string Description
        {
            get
            {
                return "Number of the preset in use";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4PresetNumberStateDescriptor _Instance = new DSP4PresetNumberStateDescriptor();
        }

        private DSP4PresetNumberStateDescriptor() : base()
        {
        }
    }
}
