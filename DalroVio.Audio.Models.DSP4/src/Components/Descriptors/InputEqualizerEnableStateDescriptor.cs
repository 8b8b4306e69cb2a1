namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the processing enable of the board's input equalizer.
    /// </summary>
    public sealed class InputEqualizerEnableStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static InputEqualizerEnableStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Input Processing Enable";
            }
        }

        public override string Description
        {
            get
            {
                return "Processing enable of the input equalizer";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly InputEqualizerEnableStateDescriptor _Instance = new InputEqualizerEnableStateDescriptor();
        }

        private InputEqualizerEnableStateDescriptor() : base()
        {
        }
    }
}
