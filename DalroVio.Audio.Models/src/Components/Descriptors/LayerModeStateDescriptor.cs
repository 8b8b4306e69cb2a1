using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    /// The descriptor of the layer mode.
    /// </summary>
    public sealed class LayerModeStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LayerModeStateDescriptor Instance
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
                // An enumerable state. The possible layer modes are not listed in this class.
                return "Layer mode";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text is constant and does not reflect the current mode.
                return "The value identifies the current state of the layer mode";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LayerModeStateDescriptor()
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
            internal static readonly LayerModeStateDescriptor _Instance = new LayerModeStateDescriptor();
        }
        #endregion
    }
}
