namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for the input selection of the board.
    /// </summary>
    public sealed class DSP4InputSelectionStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static DSP4InputSelectionStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Input Selection";
            }
        }

        public override string Description
        {
            get
            {
                return "Input selected on the board";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4InputSelectionStateDescriptor _Instance = new DSP4InputSelectionStateDescriptor();
        }

        private DSP4InputSelectionStateDescriptor() : base()
        {
        }
    }
}
