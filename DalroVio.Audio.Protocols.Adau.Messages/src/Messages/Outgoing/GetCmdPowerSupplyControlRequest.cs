/*
 * Reads a single byte at offset 262224 of the module, with priority 6.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetCmdPowerSupplyControlRequest : BaseOutgoingMessage
    {
        public GetCmdPowerSupplyControlRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, 6)
        {
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, 262224u), 1);
        }
    }
}
