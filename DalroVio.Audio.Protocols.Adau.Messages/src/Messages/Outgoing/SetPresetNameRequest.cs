/*
 * Writes a preset name to a module's PRESET_NAME address as a fixed field of 30 characters,
 * encoded with UTF-8 when the iterator runs.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using System.Text;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class SetPresetNameRequest : BaseOutgoingMessage
{
    public string PresetName { get; private set; }

    public SetPresetNameRequest(string destinationID, int tag32, uint moduleAddress, string presetName)
        : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
    {
        PresetName = presetName;
    }

    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        // PadRight followed by Substring always yields 30 characters: "Live" gets 26 trailing
        // spaces, and a 40-character name keeps its first 30. UTF-8 can use several bytes per
        // character, so a non-ASCII name gives more than 30 bytes.
        var buffer = new UTF8Encoding().GetBytes(PresetName.PadRight(30, ' ').Substring(0, 30));
        yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.PRESET_NAME), buffer);
    }
}
