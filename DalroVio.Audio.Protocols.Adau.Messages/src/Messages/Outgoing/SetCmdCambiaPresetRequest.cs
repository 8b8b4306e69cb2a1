/*
 * Sends the CMD_CAMBIA_PRESET command, carrying a preset number as two bytes, and allows 5 s for
 * the module to answer.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class SetCmdCambiaPresetRequest : BaseOutgoingMessage
{
    public ushort PresetNum { get; private set; }
    public override TimeSpan Timeout => TimeSpan.FromSeconds(5);

    public SetCmdCambiaPresetRequest(string destinationID, int tag32, uint moduleAddress, ushort presetNum)
        : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
    {
        PresetNum = presetNum;
    }

    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        // BitConverter.GetBytes uses the host byte order; on a little-endian host, preset 3
        // becomes {0x03, 0x00}.
        yield return new RCPWriteParametersCollection(
            Address.Compute(ModuleId, Addresses.CMD_CAMBIA_PRESET), BitConverter.GetBytes(PresetNum));
    }
}
