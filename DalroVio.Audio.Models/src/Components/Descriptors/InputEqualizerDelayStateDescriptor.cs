using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the delay of the DSP input equalizer.
    /// </summary>
    public sealed class InputEqualizerDelayHighDspSingleChannelStateDescriptor : DelayStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static InputEqualizerDelayHighDspSingleChannelStateDescriptor Instance
        {
            // Returns the one shared single-channel instance, which is built on first use.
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
                // All three input equalizer delay descriptors in this file return the same Name
                // and Description. To tell them apart, use the type or the instance reference,
                // never the text.
                return "Input equalizer delay";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // This text is identical in all three classes. Keep them in step, or make them
                // different on purpose.
                return "The value represents the input equalizer delay used by the DSP";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private InputEqualizerDelayHighDspSingleChannelStateDescriptor()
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
            internal static readonly InputEqualizerDelayHighDspSingleChannelStateDescriptor _Instance = new InputEqualizerDelayHighDspSingleChannelStateDescriptor();
        }
        #endregion
    }

    /// <summary>
    /// The descriptor of the delay of the DSP input equalizer.
    /// </summary>
    public sealed class InputEqualizerDelayHighDspDoubleChannelStateDescriptor : DelayStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static InputEqualizerDelayHighDspDoubleChannelStateDescriptor Instance
        {
            // Returns the one shared double-channel instance, a different object from the
            // single-channel one.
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
                // This text is identical to the single-channel Name. Comparing by text would mix
                // up the two descriptors.
                return "Input equalizer delay";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // This text is identical to the other two Descriptions in this file.
                return "The value represents the input equalizer delay used by the DSP";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private InputEqualizerDelayHighDspDoubleChannelStateDescriptor()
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
            internal static readonly InputEqualizerDelayHighDspDoubleChannelStateDescriptor _Instance = new InputEqualizerDelayHighDspDoubleChannelStateDescriptor();
        }
        #endregion
    }

    /// <summary>
    /// The descriptor of the delay of the DSP input equalizer.
    /// </summary>
    public sealed class InputEqualizerDelayStateDescriptor : DelayStateDescriptor
	{
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static InputEqualizerDelayStateDescriptor Instance
        {
            // Returns the one shared instance of the plain variant, a separate object from the
            // single- and double-channel variants.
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
				// This text is identical to the other two Names in this file, so it cannot
				// identify the variant.
				return "Input equalizer delay";
			}
		}

		/// <summary>
		/// Gets a short readable description of the descriptor.
		/// </summary>
		public override string Description
		{
			get
			{
				// This text is identical to the other two Descriptions in this file.
				return "The value represents the input equalizer delay used by the DSP";
			}
		}

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private InputEqualizerDelayStateDescriptor()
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
            internal static readonly InputEqualizerDelayStateDescriptor _Instance = new InputEqualizerDelayStateDescriptor();
        }
        #endregion
    }
}
