using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the definition of the filters on output equalizers.
    /// </summary>
    public sealed class FiltersDefinitionStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static FiltersDefinitionStateDescriptor Instance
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
                // This is the short label. Description gives the longer sentence form of the same
                // text.
                return "Output equalizer filters definition";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // Both strings are constant, so every read returns the same text.
                return "The definition of the output equalizer filters";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private FiltersDefinitionStateDescriptor()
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
            internal static readonly FiltersDefinitionStateDescriptor _Instance = new FiltersDefinitionStateDescriptor();
        }
        #endregion
    }
}
