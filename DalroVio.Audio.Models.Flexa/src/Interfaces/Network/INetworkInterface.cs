using System.Net;
using DalroVio.Entities.Components.Generic;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Models.Flexa.Interfaces.Network
{
    /// <summary>
    /// One network port of a device: addressing mode, current address and mask, and the static
    /// address and mask that are applied to it.
    /// </summary>
    public interface INetworkInterface
    {
        string InterfaceName { get; }

        IRemoteComponent<NetworkRouting> AddressingMode { get; }

        IRemoteComponent<IPAddress> CurrentIp { get; }

        IRemoteComponent<IPAddress> CurrentNetMask { get; }

        IRemoteComponent<IPAddress> StaticIp { get; }

        IRemoteComponent<IPAddress> StaticNetMask { get; }
    }
}
