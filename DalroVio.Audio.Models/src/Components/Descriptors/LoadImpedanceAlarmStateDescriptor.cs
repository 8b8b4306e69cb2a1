using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    ///  The descriptor of the load impedance alarm state state.
    /// </summary>
    public sealed class LoadImpedanceAlarmStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LoadImpedanceAlarmStateDescriptor Instance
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
                // The string starts with a space, and the space is part of the returned text.
                return " Load Impedance Alarm";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // Description returns the same text, leading space included.
                return " Load Impedance Alarm";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LoadImpedanceAlarmStateDescriptor()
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
            internal static readonly LoadImpedanceAlarmStateDescriptor _Instance = new LoadImpedanceAlarmStateDescriptor();
        }
        #endregion
    }
}
