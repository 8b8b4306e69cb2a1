/*
 * Exposes the MAC address as a remote PhysicalAddress component.
 */
using System.Net.NetworkInformation;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMacAddress
    {
        RemoteComponent<PhysicalAddress> MacAddress { get; }
    }
}
