using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    ///  The descriptor of the load impedance state.
    /// </summary>
    public sealed class LoadImpedanceStateDescriptor : ImpedanceStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LoadImpedanceStateDescriptor Instance
        {
            // Returns the one shared instance, which is built on first use. Every reference to it
            // points at the same object, so reference equality identifies this descriptor.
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
                // The current impedance, as opposed to the recorded minimum and maximum
                // descriptors, which use the GPO impedance base.
                return "Load impedance";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text is constant and does not depend on the measured value.
                return "The value identifies the current load impedance value";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LoadImpedanceStateDescriptor()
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
            internal static readonly LoadImpedanceStateDescriptor _Instance = new LoadImpedanceStateDescriptor();
        }
        #endregion
    }
}
