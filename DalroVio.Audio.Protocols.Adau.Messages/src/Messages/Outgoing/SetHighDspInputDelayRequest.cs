/*
 * Writes a caller-built delay buffer to a module's HIGH_DSP_INPUT_DELAY_INMEM_PARAMS address in
 * one write collection, using the base default timeout.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class SetHighDspInputDelayRequest : BaseOutgoingMessage
{
    private readonly byte[] m_highDspInputDelay;

    public SetHighDspInputDelayRequest(string destinationId, int tag32, uint moduleId, byte[] highDspInputDelay)
        : base(destinationId, tag32, moduleId, ProtocolVersions.IR)
    {
        // Stored by reference, and that same array is handed to the write collection.
        m_highDspInputDelay = highDspInputDelay;
    }

    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.HIGH_DSP_INPUT_DELAY_INMEM_PARAMS), m_highDspInputDelay);
    }
}
