using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
	/// <summary>-
	///  The descriptor of the hub voltage.
	/// </summary>
	public sealed class HubVoltageStateDescriptor : VoltageStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static HubVoltageStateDescriptor Instance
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
                // This derives from VoltageStateDescriptor directly, not through
                // GpoVoltageStateDescriptor.
                return "Hub voltage";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text is constant and does not depend on the measured voltage.
                return "The value represents the actual hub voltage";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private HubVoltageStateDescriptor()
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
            internal static readonly HubVoltageStateDescriptor _Instance = new HubVoltageStateDescriptor();
        }
        #endregion
    }
}
