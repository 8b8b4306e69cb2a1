using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the group enable of a channel.
    /// </summary>
    public class GroupEnableStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static GroupEnableStateDescriptor Instance
        {
            // Returns the one shared instance, which is built on first use. The class is not
            // sealed, but its only constructor is private, so only nested types could derive from
            // it.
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
                // A boolean state. The text covers both the enabled and the disabled value.
                return "Group enable or disable";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text is constant and does not reflect the current group state.
                return "The value identifies the group enable or disable";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private GroupEnableStateDescriptor()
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
            internal static readonly GroupEnableStateDescriptor _Instance = new GroupEnableStateDescriptor();
        }
        #endregion
    }
}
