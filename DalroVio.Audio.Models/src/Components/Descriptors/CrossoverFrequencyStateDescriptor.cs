namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of a crossover filter's cut frequency.
    /// </summary>
    public sealed class CrossoverFrequencyStateDescriptor : Audio.Components.Descriptors.FrequencyStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static CrossoverFrequencyStateDescriptor Instance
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
                return "Crossover frequency";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The cut frequency of the crossover filter";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private CrossoverFrequencyStateDescriptor()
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
            internal static readonly CrossoverFrequencyStateDescriptor _Instance = new CrossoverFrequencyStateDescriptor();
        }
        #endregion
    }
}
