namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the mute of the board's input equalizer.
    /// </summary>
    public sealed class InputEqualizerMuteStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static InputEqualizerMuteStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Input Mute";
            }
        }

        public override string Description
        {
            get
            {
                return "Mute of the input";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly InputEqualizerMuteStateDescriptor _Instance = new InputEqualizerMuteStateDescriptor();
        }

        private InputEqualizerMuteStateDescriptor() : base()
        {
        }
    }
}
