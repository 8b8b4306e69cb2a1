/*
 * Writes a caller-built buffer of DSP values to a module's DSP_PARAMS address as one write
 * collection, passing the array as given.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class SetDspParameterRequest : BaseOutgoingMessage
{
    private readonly byte[] _dspValuesBuffer;

    public SetDspParameterRequest(string destinationId, int tag32, uint moduleId, byte[] dspValuesBuffer)
        : base(destinationId, tag32, moduleId, ProtocolVersions.IR)
    {
        // The array is stored, not copied, so changes to it before enumeration are sent.
        _dspValuesBuffer = dspValuesBuffer;
    }

    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.DSP_PARAMS), _dspValuesBuffer);
    }
}
