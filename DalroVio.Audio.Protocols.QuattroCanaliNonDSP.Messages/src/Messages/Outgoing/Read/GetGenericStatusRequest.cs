/*
 * Outgoing read of the generic status block, in a standard or an extended variant.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read
{
    public class GetGenericStatusRequest : BaseOutgoingMessage
    {
        /// <summary>
        /// Defaults to the standard variant (extendedStatus false).
        /// </summary>
        public GetGenericStatusRequest(int tag32)
            : this(tag32, false)
        {
            
        }

        public GetGenericStatusRequest(int tag32, bool extendedStatus)
            : base(tag32, new RCPAdvReadParametersCollection(new GenericStatusAddresses(extendedStatus)))
        {
            // MaxRetries is set to zero in both variants.
            this.MaxRetries = 0;
        }
    }
}
