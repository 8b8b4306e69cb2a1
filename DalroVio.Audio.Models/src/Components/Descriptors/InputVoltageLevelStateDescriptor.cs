using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
	/// <summary>-
	///  The descriptor of the input voltage levels of a channel.
	/// </summary>
	public sealed class InputVoltageLevelStateDescriptor : DiscreteStateDescriptor
	{
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static InputVoltageLevelStateDescriptor Instance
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
				// The discrete base means the value takes set levels, not a continuous voltage.
				return "Input voltage level";
			}
		}

		/// <summary>
		/// Gets a short readable description of the descriptor.
		/// </summary>
		public override string Description
		{
			get
			{
				// The wording marks the value as read from the device, not set by the user.
				return "Channel input voltage, as read from the device";
			}
		}

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private InputVoltageLevelStateDescriptor()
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
            internal static readonly InputVoltageLevelStateDescriptor _Instance = new InputVoltageLevelStateDescriptor();
        }
        #endregion
    }
}
