namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for the input the board reports playing.
    /// </summary>
    public sealed class InputPlayingStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static InputPlayingStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Current Input Playing";
            }
        }

        public override string Description
        {
            get
            {
                return "Input the board is playing now";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly InputPlayingStateDescriptor _Instance = new InputPlayingStateDescriptor();
        }

        private InputPlayingStateDescriptor() : base()
        {
        }
    }
}
