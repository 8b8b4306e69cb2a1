using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    public class DSPFirmwareFinalizeOperation : Operation
    {
        // If true Assert / False Deassert of the status or value
        public bool GetError { get ; private set; }
        
        /// <summary>
        /// Only carries the error flag of the finalize reply; there is no payload to hold.
        /// </summary>
        public DSPFirmwareFinalizeOperation(bool error)
        {
            GetError = error;
        }
    }
}
