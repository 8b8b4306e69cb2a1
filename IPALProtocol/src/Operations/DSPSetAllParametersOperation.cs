using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    public class DSPSetAllParametersOperation : Operation
    {
        // If true Assert / False Deassert of the status or value
        public bool GetError { get ; private set; }
        
        /// <summary>
        /// Only carries the error flag of the set-all reply.
        /// </summary>
        public DSPSetAllParametersOperation(bool error)
        {
            GetError = error;
        }
    }
}
