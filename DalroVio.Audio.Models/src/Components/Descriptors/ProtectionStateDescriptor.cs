using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The protection state of the channel
    /// </summary>
    public sealed class ProtectionStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static ProtectionStateDescriptor Instance
        {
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
                return "Protection";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The protection state of the channel";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private ProtectionStateDescriptor()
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
            internal static readonly ProtectionStateDescriptor _Instance = new ProtectionStateDescriptor();
        }
        #endregion
    }
}
