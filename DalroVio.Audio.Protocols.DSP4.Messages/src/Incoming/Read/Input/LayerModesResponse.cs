using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input;

/// <summary>
/// Reads the five layer modes of the input equalizer, one byte each, as LayersModeRequest writes them.
/// </summary>
public class LayerModesResponse : BaseIncomingMessage
{
    public LayerMode[] Modes { get; private set; }

    public LayerModesResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Modes = new LayerMode[parameters.Data.Length];
            for (int i = 0; i < Modes.Length; i++)
            {
                Modes[i] = (LayerMode)parameters.Data[i];
            }
            return true;
        }

        return false;
    }
}
