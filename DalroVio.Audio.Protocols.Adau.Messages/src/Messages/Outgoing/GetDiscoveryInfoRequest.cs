/*
 * Discovery probe that reads four identity fields of one module in a single IR message. In order
 * they are the discovery string, the vendor string, the firmware info and the name. It carries a
 * 200 ms timeout and implements IRequireTimeoutDiscoveryRequest.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Network.Messages;
using System;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class GetDiscoveryInfoRequest : BaseOutgoingMessage, IRequireTimeoutDiscoveryRequest
{
    /// <summary>
    /// 200 ms, much shorter than the 3500 ms used by the status and preset reads in this folder.
    /// </summary>
    public override TimeSpan Timeout => TimeSpan.FromMilliseconds(200);

    /// <summary>
    /// Builds a request to obtain the name and version of a module
    /// </summary>
    public GetDiscoveryInfoRequest(string destinationID, int tag32, uint moduleAddress)
        : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

    /// <summary>
    /// Compared with GetDeviceInfoRequest, the discovery string moves to the front and a firmware
    /// info read is added. The name, vendor and discovery ranges are the same in both classes.
    /// </summary>
    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.DISCOVERY_STRING), Addresses.DISCOVERY_STRING_LENGTH);
        yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.VENDOR_STRING), Addresses.VENDOR_STRING_LENGTH);
        yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.FIRMWARE_INFO_OFFSET), Addresses.FIRMWARE_INFO_OFFSET_LENGTH);
        yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.NAME), Addresses.NAME_LENGTH);
    }
}
