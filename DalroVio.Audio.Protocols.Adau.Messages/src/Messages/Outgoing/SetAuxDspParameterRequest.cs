/*
 * Writes a caller-built byte buffer into a module's auxiliary DSP area, at a caller-chosen
 * distance from AUX_DSP, as one write collection.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class SetAuxDspParameterRequest : BaseOutgoingMessage
{
    public byte[] DspValuesBuffer { get; private set; }
    /// <summary>
    /// Stored as given and used when the iterator runs, so it can be read back from the request.
    /// </summary>
    public uint DspValuesOffset { get; private set; }

    public SetAuxDspParameterRequest(string destinationId, int tag32, uint moduleId, byte[] dspValuesBuffer, uint dspAddressOffset)
        : base(destinationId, tag32, moduleId, ProtocolVersions.IR)
    {
        DspValuesBuffer = dspValuesBuffer;
        DspValuesOffset = dspAddressOffset;
    }

    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        // The offset is added after Address.Compute, so it shifts the computed address directly.
        // Example: an offset of 0x20 writes at the AUX_DSP address plus 0x20.
        var address = Address.Compute(ModuleId, Common.Adau.Addresses.AUX_DSP) + DspValuesOffset;
        yield return new RCPWriteParametersCollection(address, DspValuesBuffer);
    }
}
