namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the name of the preset the board reports in use.
    /// </summary>
    public sealed class DSP4CurrentPresetNameStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    {
        public static DSP4CurrentPresetNameStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Current Preset Name";
            }
        }

        public override string Description
        {
            get
            {
                return "Name of the preset in use";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4CurrentPresetNameStateDescriptor _Instance = new DSP4CurrentPresetNameStateDescriptor();
        }

        private DSP4CurrentPresetNameStateDescriptor() : base()
        {
        }
    }
}
