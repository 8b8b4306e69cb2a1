using System;

namespace DalroVio.Audio.Protocols.PBusX
{
    /// <summary>
    /// Flags byte of a PBusX frame header (after the version byte). Requests are sent with no
    /// flags; a device reply to a request carries ReqResp.
    /// </summary>
    [Flags]
    public enum PBusXFlags : byte
    {
        None = 0x00,
        ReqResp = 0x01,
    }
}
