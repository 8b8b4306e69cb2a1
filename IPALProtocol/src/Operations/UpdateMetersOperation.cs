using DalroVio.Entities;

using IPALProtocol.Interfaces;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Wraps a meters reply. The message is stored by reference, exactly as received from the
    /// caller.
    /// </summary>
    public class UpdateMetersOperation : Operation
    {
        /// <summary>
        /// Data returned from device.
        /// </summary>
        public IUpdateMetersMsg Data { get; private set; }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public UpdateMetersOperation(IUpdateMetersMsg d)
        {
            Data = d;
        }
    }
}
