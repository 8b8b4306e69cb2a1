using System.Net;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa.Interfaces.Network
{
    /// <summary>
    /// A network port that also has a Gateway address.
    /// </summary>
    public interface INetworkInterfaceWithGateway : INetworkInterface
    {
        IRemoteComponent<IPAddress> CurrentGateway { get; }

        IRemoteComponent<IPAddress> StaticGateway { get; }
    }
}
