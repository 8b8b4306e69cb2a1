namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of a crossover filter's slope.
    /// </summary>
    public sealed class CrossoverSlopeStateDescriptor : Audio.Components.Descriptors.SlopeStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static CrossoverSlopeStateDescriptor Instance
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
                return "Crossover slope";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The slope of the crossover filter";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private CrossoverSlopeStateDescriptor()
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
            internal static readonly CrossoverSlopeStateDescriptor _Instance = new CrossoverSlopeStateDescriptor();
        }
        #endregion
    }
}
