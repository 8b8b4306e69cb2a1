/*
 * Reads 8 bytes at offset 2048 of the module, with priority 6 and the default timeout.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetBoardSerialRequest : BaseOutgoingMessage
    {
        public GetBoardSerialRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, 6)
        {
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, 2048u), 8);
        }
    }
}
