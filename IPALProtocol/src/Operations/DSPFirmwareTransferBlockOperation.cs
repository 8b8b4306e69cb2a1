using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    public class DSPFirmwareTransferBlockOperation : Operation
    {
        // If true Assert / False Deassert of the status or value
        public bool GetError { get ; private set; }
        
        /// <summary>
        /// Only carries the error flag of the block-transfer reply; each block reports separately.
        /// </summary>
        public DSPFirmwareTransferBlockOperation(bool error)
        {
            GetError = error;
        }
    }
}
