using System.Net;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa.Interfaces.Network
{
    /// <summary>
    /// A network port that also has a DNS address.
    /// </summary>
    public interface INetworkInterfaceWithDNS : INetworkInterface
    {
        IRemoteComponent<IPAddress> CurrentDNS { get; }

        IRemoteComponent<IPAddress> StaticDNS { get; }
    }
}
