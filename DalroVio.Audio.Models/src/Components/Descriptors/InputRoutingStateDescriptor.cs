using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the input routing of a PA.
    /// </summary>
    public sealed class InputRoutingStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static InputRoutingStateDescriptor Instance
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
                // An enumerable state. The choice of routing options is not defined in this class.
                return "Input routing";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // Description says "amplifier", while Name stays generic.
                return "Input routing strategy of the amplifier";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private InputRoutingStateDescriptor()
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
            internal static readonly InputRoutingStateDescriptor _Instance = new InputRoutingStateDescriptor();
        }
        #endregion
    }
}
