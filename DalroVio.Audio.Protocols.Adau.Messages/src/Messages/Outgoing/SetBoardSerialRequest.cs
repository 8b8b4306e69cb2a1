/*
 * Writes a board serial string as ASCII bytes to a module's FIRMWARE_SERIAL_NUMBER address. The
 * encoding runs when the iterator is enumerated, not in the constructor.
 */
using System.Collections.Generic;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class SetBoardSerialRequest : BaseOutgoingMessage
{
    private readonly string _boardSerial;
    public SetBoardSerialRequest(string destinationID, int tag32, uint moduleAddress, string boardSerial)
        : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
    {
        _boardSerial = boardSerial;
    }

    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        // Encoding.ASCII turns characters outside ASCII into '?', and the buffer is exactly as
        // long as the string. A null serial makes GetBytes throw at this point.
        var buffer = Encoding.ASCII.GetBytes(_boardSerial);
        yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.FIRMWARE_SERIAL_NUMBER), buffer);
    }
}
