namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for the input the selection sets the board to play.
    /// </summary>
    public sealed class DSP4InputPlayingStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static DSP4InputPlayingStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Input Playing";
            }
        }

        public override string Description
        {
            get
            {
                return "Input selected for playing";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4InputPlayingStateDescriptor _Instance = new DSP4InputPlayingStateDescriptor();
        }

        private DSP4InputPlayingStateDescriptor() : base()
        {
        }
    }
}
