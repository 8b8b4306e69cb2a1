/*
 * Reads a block of 1536 bytes starting at offset 65536 of the module, with priority 6.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetAllUiParametersRequest : BaseOutgoingMessage
    {
        public GetAllUiParametersRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, 6)
        {
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, 65536u), 1536);
        }
    }
}
