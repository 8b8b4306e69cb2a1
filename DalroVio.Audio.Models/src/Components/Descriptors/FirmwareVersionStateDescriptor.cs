using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the version of the firmware.
    /// </summary>
    public sealed class FirmwareVersionStateDescriptor : StateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static FirmwareVersionStateDescriptor Instance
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
                // This derives straight from StateDescriptor, not from a numerical or enumerable
                // base. The label says nothing about the format of the version value.
                return "Current firmware version";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text is constant and does not change with the firmware that the device
                // reports.
                return "The value identifies the current firmware version running on the device";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private FirmwareVersionStateDescriptor()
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
            internal static readonly FirmwareVersionStateDescriptor _Instance = new FirmwareVersionStateDescriptor();
        }
        #endregion
    }
}
