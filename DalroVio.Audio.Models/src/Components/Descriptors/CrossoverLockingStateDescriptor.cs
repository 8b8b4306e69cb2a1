namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of a crossover filter's locking type.
    /// </summary>
    public sealed class CrossoverLockingStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static CrossoverLockingStateDescriptor Instance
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
                return "Crossover locking";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The locking type of the crossover filter";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private CrossoverLockingStateDescriptor()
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
            internal static readonly CrossoverLockingStateDescriptor _Instance = new CrossoverLockingStateDescriptor();
        }
        #endregion
    }
}
