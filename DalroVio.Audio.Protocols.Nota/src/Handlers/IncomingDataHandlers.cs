/*
 * Wraps a received slice, given as buffer, offset and count, in the response type for one kind of
 * read, returned as a PBusXIncomingMessage. All methods share one signature, so a caller can
 * choose a parser per response kind. The decoding itself happens inside the response constructors.
 */
using DalroVio.Audio.Protocols.Nota.Responses;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;

namespace DalroVio.Audio.Protocols.Nota.Handlers;

internal static class IncomingDataHandlers
{
    /// <summary>
    /// The buffer, offset and count are passed straight to the constructor with no checks made
    /// here.
    /// </summary>
    internal static PBusXIncomingMessage GetReadLockingAreaResponse(byte[] buffer, int offset, int count)
    {
        return new ReadLockingAreaResponse(buffer, offset, count);
    }

    internal static PBusXIncomingMessage GetReadNetworkSettingsResponse(byte[] buffer, int offset, int count)
    {
        return new ReadNetworkSettingsResponse(buffer, offset, count);
    }

    public static PBusXIncomingMessage GetReadDanteInfoResponse(byte[] buffer, int offset, int count)
    {
        return new ReadDanteInfoResponse(buffer, offset, count);
    }

    public static PBusXIncomingMessage GetReadFastMeterResponse(byte[] buffer, int offset, int count)
    {
        return new ReadFastMeterResponse(buffer, offset, count);
    }

    public static PBusXIncomingMessage GetReadSlowMeterResponse(byte[] buffer, int offset, int count)
    {
        return new ReadSlowMeterResponse(buffer, offset, count);
    }

}
