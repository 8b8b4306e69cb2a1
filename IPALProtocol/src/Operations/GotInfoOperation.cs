using DalroVio.Entities;

using IPALProtocol.Interfaces;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Wraps the device information reply. The message object is kept as given, with no validation
    /// or copying.
    /// </summary>
    public class GotInfoOperation : Operation
    {
        /// <summary>
        /// Data returned from device.
        /// </summary>
        public IGotInfoMsg Data { get; private set; }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public GotInfoOperation(IGotInfoMsg msg)
        {
            Data = msg;
        }
    }
}
