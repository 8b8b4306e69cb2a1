/*
 * Communication address extended with the install-system server port and WebSocket server port.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.InstallSys
{
    public interface IProvideInstSysServerPort : IProvideCommunicationAddress
    {
        uint InstSysServerPort { get; }
        uint InstSysWebSocketServerPort { get; }
    }
}
