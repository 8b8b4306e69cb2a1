/*
 * Writes a caller's raw preset bytes in a single write at offset 0xD000 of a module, the offset
 * SetPresetHeaderRequest also writes to.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class SetPresetRawDataRequest : BaseOutgoingMessage
{
    public byte[] RawPresetData { get; private set; }

    public SetPresetRawDataRequest(string destinationID, int tag32, uint moduleAddress, byte[] rawPresetData)
        : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
    {
        RawPresetData = rawPresetData;
    }

    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        // The array is passed on as given, with no copy and no size check.
        var data = RawPresetData;
        yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, 0xD000u), data);
    }
}
