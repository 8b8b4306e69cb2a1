/*
 * Builds typed response objects from received bytes: each factory passes the same buffer, offset
 * and count straight to one response type's constructor and returns it as a PBusXIncomingMessage.
 * All parsing is left to that constructor.
 */
using DalroVio.Audio.Protocols.DCRider.Responses;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;

namespace DalroVio.Audio.Protocols.DCRider.Handlers;

/// <summary>
/// Every factory shares the signature buffer, offset, count, where the slice to decode starts at
/// offset and spans count bytes.
/// </summary>
internal static class IncomingDataHandlers
{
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
