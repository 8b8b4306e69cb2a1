/*
 * Writes a firmware info string as ASCII bytes to a module's FIRMWARE_INFO_OFFSET address.
 * GetFirmwareInfoRequest reads that address, and so does GetDiscoveryInfoRequest.
 */
using System.Collections.Generic;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    /// <summary>
    /// Represents a request to set firmware info.
    /// </summary>
    public class SetFirmwareInfoRequest : BaseOutgoingMessage
    {
        private readonly string _firmwareInfo;
        public SetFirmwareInfoRequest(string destinationID, int tag32, uint moduleAddress, string firmwareInfo)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            _firmwareInfo = firmwareInfo;
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // The buffer is exactly as long as the string, with non-ASCII characters turned into
            // '?'. Encoding runs at enumeration, so a null string throws there.
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.FIRMWARE_INFO_OFFSET),
                                                          Encoding.ASCII.GetBytes(_firmwareInfo));
        }
    }
}
