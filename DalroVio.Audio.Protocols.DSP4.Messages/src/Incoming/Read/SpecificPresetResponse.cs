/*
 * Decodes a single preset record. It has a used flag at byte 0, a 30-byte ASCII name at bytes 1 to
 * 30 and an editable flag at byte 42, so Data needs at least 43 bytes.
 */
using System;
using System.Text;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;

internal class SpecificPresetResponse : BaseIncomingMessage
{
    public bool PresetUsed { get; set; }

    public int PresetNumber { get; set; }

    public string PresetName { get; set; }

    private bool IsEditable { get; set; }

    public SpecificPresetResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            PresetUsed = BitConverter.ToBoolean(parameters.Data, 0);
            // NUL padding is trimmed from both ends, and bytes above 0x7F come out as '?' under
            // the ASCII decoder.
            PresetName = Encoding.ASCII.GetString(parameters.Data, 1, 30).Trim('\0');
            IsEditable = BitConverter.ToBoolean(parameters.Data, 42);
            return true;
        }

        return false;
    }
}
