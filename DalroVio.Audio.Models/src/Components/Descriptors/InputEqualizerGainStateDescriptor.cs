using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
	/// <summary>-
	///  The descriptor of the input equalizer gain.
	/// </summary>
	public sealed class InputEqualizerGainStateDescriptor : GainStateDescriptor
	{
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static InputEqualizerGainStateDescriptor Instance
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
				// This is a plain gain. The input gain itself uses the selectable gain base
				// instead.
				return "Input equalizer gain";
			}
		}

		/// <summary>
		/// Gets a short readable description of the descriptor.
		/// </summary>
		public override string Description
		{
			get
			{
				// Description uses the short "EQ" form, while Name spells out equalizer.
				return "DSP Input EQ gain";
			}
		}

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private InputEqualizerGainStateDescriptor()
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
            internal static readonly InputEqualizerGainStateDescriptor _Instance = new InputEqualizerGainStateDescriptor();
        }
        #endregion
    }
}
