namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the mute of an output channel.
    /// </summary>
    public sealed class OutputEqualizerMuteStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static OutputEqualizerMuteStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Mute";
            }
        }

        public override string Description
        {
            get
            {
                return "Mute of the output channel";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly OutputEqualizerMuteStateDescriptor _Instance = new OutputEqualizerMuteStateDescriptor();
        }

        private OutputEqualizerMuteStateDescriptor() : base()
        {
        }
    }
}
