namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of a crossover filter's slope when the alignment is Linkwitz-Riley.
    /// </summary>
    public sealed class CrossoverLinkwitzRileySlopeStateDescriptor : Audio.Components.Descriptors.SlopeStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static CrossoverLinkwitzRileySlopeStateDescriptor Instance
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
                return "Crossover Linkwitz-Riley slope";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The slope of the crossover filter with a Linkwitz-Riley alignment";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private CrossoverLinkwitzRileySlopeStateDescriptor()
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
            internal static readonly CrossoverLinkwitzRileySlopeStateDescriptor _Instance = new CrossoverLinkwitzRileySlopeStateDescriptor();
        }
        #endregion
    }
}
