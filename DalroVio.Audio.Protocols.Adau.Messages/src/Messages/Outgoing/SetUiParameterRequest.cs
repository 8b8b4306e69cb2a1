/*
 * Writes a caller-built buffer of UI values to GUI_PARAMS plus a 16-bit offset in a module, as one
 * write collection.
 */
using DalroVio.Audio.Common;
using System.Collections.Generic;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class SetUiParameterRequest : BaseOutgoingMessage
{
    private readonly byte[] _uiValuesBuffer;
    private readonly ushort _offset;

    #region // Constructors
    public SetUiParameterRequest(string destinationId, int tag32, uint moduleId, byte[] uiValuesBuffer, ushort offset)
        : base(destinationId, tag32, moduleId, ProtocolVersions.IR)
    {
        _uiValuesBuffer = uiValuesBuffer;
        _offset = offset;
    }

    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        // The offset is added before Address.Compute, unlike SetAuxDspParameterRequest, which adds
        // its offset afterwards. Example: an offset of 0x10 targets GUI_PARAMS + 0x10.
        yield return new RCPWriteParametersCollection(
            Address.Compute(ModuleId, Addresses.GUI_PARAMS + _offset), _uiValuesBuffer);
    }
    #endregion
}
