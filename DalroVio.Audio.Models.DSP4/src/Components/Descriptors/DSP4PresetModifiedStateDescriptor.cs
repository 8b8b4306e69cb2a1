namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the modified flag of the preset in use.
    /// </summary>
    public sealed class DSP4PresetModifiedStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static DSP4PresetModifiedStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Preset Modified";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the preset in use is modified";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4PresetModifiedStateDescriptor _Instance = new DSP4PresetModifiedStateDescriptor();
        }

        private DSP4PresetModifiedStateDescriptor() : base()
        {
        }
    }
}
