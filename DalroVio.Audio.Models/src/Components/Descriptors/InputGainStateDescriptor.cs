using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
	/// <summary>-
	///  The descriptor of the Gain of a channel.
	/// </summary>
	public sealed class InputGainStateDescriptor : SelectableGainStateDescriptor
	{
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static InputGainStateDescriptor Instance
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
				// This Name matches the input gain locking Name, so text alone cannot tell the two
				// apart.
				return "Input gain";
			}
		}

		/// <summary>
		/// Gets a short readable description of the descriptor.
		/// </summary>
		public override string Description
		{
			get
			{
				// The selectable gain base sets the value kind. This text only labels it.
				return "Channel input gain";
			}
		}

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private InputGainStateDescriptor()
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
            internal static readonly InputGainStateDescriptor _Instance = new InputGainStateDescriptor();
        }
        #endregion
    }
}
