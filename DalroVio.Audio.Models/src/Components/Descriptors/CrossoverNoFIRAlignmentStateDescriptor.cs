namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of a crossover filter's alignment among those that need no FIR.
    /// </summary>
    public sealed class CrossoverNoFIRAlignmentStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static CrossoverNoFIRAlignmentStateDescriptor Instance
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Gets the name of the descriptor.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Crossover alignment (no FIR)";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The alignment of the crossover filter when no FIR alignment is available";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private CrossoverNoFIRAlignmentStateDescriptor()
        { /* Definition of a 'static final' type */ }
        #endregion

        #region Static class

        /// <summary>
        /// The instancer of the singleton.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// The instance of the singleton.
            /// </summary>
            internal static readonly CrossoverNoFIRAlignmentStateDescriptor _Instance = new CrossoverNoFIRAlignmentStateDescriptor();
        }
        #endregion
    }
}
