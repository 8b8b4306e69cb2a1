using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    /// Defines the descriptor for the linking of the gain reduction of the power and speaker limiters.
    /// </summary>
    public sealed class LegacyLimitersLinkingStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LegacyLimitersLinkingStateDescriptor Instance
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
                // This text is identical to LimitersLinkingStateDescriptor. Only the type tells
                // the legacy variant apart.
                return "Limiters linking";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The value is boolean: linked or not linked.
                return "Limiters are linked or not";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LegacyLimitersLinkingStateDescriptor()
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
            internal static readonly LegacyLimitersLinkingStateDescriptor _Instance = new LegacyLimitersLinkingStateDescriptor();
        }
        #endregion
    }
}
