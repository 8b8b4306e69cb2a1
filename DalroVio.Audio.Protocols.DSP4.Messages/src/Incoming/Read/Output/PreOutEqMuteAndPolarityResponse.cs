/*
 * Decodes a pre-output EQ mute and polarity read reply. The preset is taken from the parameter
 * address, and both flags are packed into the first byte of Data.
 */
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output;

public class PreOutEqMuteAndPolarityResponse : BaseIncomingMessage
{
    public DalroVio.Audio.Common.DSP4.PresetNumberEnum Preset { get; private set; }

    public bool Mute { get; private set; }

    public bool Polarity { get; private set; }

    public PreOutEqMuteAndPolarityResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Preset = GetPresetNumber(parameters.Address);

            // Bit 0 is Mute and bit 1 is Polarity, and other bits are ignored. So 0x03 sets both,
            // 0x02 sets only Polarity, and 0x04 sets neither.
            Mute = (parameters.Data[0] & 0x01) > 0;
            Polarity = (parameters.Data[0] & 0x02) > 0;

            return true;
        }

        return false;
    }
}
