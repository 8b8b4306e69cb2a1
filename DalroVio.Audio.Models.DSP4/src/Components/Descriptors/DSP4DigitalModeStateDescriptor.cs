namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for how the digital input is reproduced.
    /// </summary>
    public sealed class DSP4DigitalModeStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static DSP4DigitalModeStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Digital Mode";
            }
        }

        public override string Description
        {
            get
            {
                return "Reproduction mode of the digital input";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4DigitalModeStateDescriptor _Instance = new DSP4DigitalModeStateDescriptor();
        }

        private DSP4DigitalModeStateDescriptor() : base()
        {
        }
    }
}
