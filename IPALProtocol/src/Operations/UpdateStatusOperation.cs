using DalroVio.Entities;

using IPALProtocol.Interfaces;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Wraps a status reply. The message is stored by reference, exactly as received from the
    /// caller.
    /// </summary>
    public class UpdateStatusOperation : Operation
    {
        /// <summary>
        /// Data returned from device.
        /// </summary>
        public IUpdateStatusMsg Data { get; private set; }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public UpdateStatusOperation(IUpdateStatusMsg d)
        {
            Data = d;
        }
    }
}
