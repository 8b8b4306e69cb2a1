using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the gain reduction done by a component.
    /// </summary>
    public sealed class GainReductionStateDescriptor : GainStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static GainReductionStateDescriptor Instance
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
                // This is a gain descriptor like the other gains. Only the Name and Description
                // texts set it apart from them.
                return "Gain reduction";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // Description says "Channel", while Name stays generic.
                return "Channel gain reduction";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private GainReductionStateDescriptor()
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
            internal static readonly GainReductionStateDescriptor _Instance = new GainReductionStateDescriptor();
        }
        #endregion
    }
}
