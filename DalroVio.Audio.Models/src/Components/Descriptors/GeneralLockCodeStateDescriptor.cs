using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the general lock code.
    /// </summary>
    public sealed class GeneralLockCodeStateDescriptor : StateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static GeneralLockCodeStateDescriptor Instance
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
                // This derives straight from StateDescriptor, so this class puts no type or range
                // on the code value.
                return "General lock code";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // Only the label is fixed here. The code value itself lives elsewhere.
                return "The value identifies the current general lock code";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private GeneralLockCodeStateDescriptor()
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
            internal static readonly GeneralLockCodeStateDescriptor _Instance = new GeneralLockCodeStateDescriptor();
        }
        #endregion
    }
}
