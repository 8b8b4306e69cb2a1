/*
 * Reads the MuteSw register of one module, MuteSw_LENGTH from the MuteSw address. SetMuteSwRequest
 * writes this register, and GetDeviceStatusRequest also reads it as its second part.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetMuteSwRequest : BaseOutgoingMessage
    {
        public GetMuteSwRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.MuteSw), Addresses.MuteSw_LENGTH);
        }
    }
}
