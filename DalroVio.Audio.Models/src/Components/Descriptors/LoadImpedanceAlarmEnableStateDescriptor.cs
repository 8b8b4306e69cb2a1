using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the load alarm enable.
    /// </summary>
    public sealed class LoadImpedanceAlarmEnableStateDescriptor : GpoBooleanStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LoadImpedanceAlarmEnableStateDescriptor Instance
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
                // This derives from the GPO boolean base, unlike the alarm state descriptor, which
                // uses the plain boolean base.
                return "Load Alarm";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // Name and Description hold the same text. Changing one does not change the other.
                return "Load Alarm";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LoadImpedanceAlarmEnableStateDescriptor()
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
            internal static readonly LoadImpedanceAlarmEnableStateDescriptor _Instance = new LoadImpedanceAlarmEnableStateDescriptor();
        }
        #endregion
    }
}
