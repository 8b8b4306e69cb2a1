using DalroVio.Entities;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Represents a USB signal source object.
    /// </summary>
    public class USBSignalSource : GenericSignalSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="USBSignalSource"/> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="parent">The parent object.</param>
        /// <param name="offset">The offset.</param>
        public USBSignalSource(string blockId, IComponentContainer parent, int offset = 0) : base(blockId, parent, offset)
        {
            // Only the localization key differs from the generic signal source.
            this.LocalizationId = "usbsignalsource";
        }
    }
}
