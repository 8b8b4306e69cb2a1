namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the ready flag of the board.
    /// </summary>
    public sealed class DSP4ReadyStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static DSP4ReadyStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Ready";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the board is ready";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4ReadyStateDescriptor _Instance = new DSP4ReadyStateDescriptor();
        }

        private DSP4ReadyStateDescriptor() : base()
        {
        }
    }
}
