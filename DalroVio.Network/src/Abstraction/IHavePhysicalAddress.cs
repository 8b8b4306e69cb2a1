using System.Net.NetworkInformation;

namespace DalroVio.Network.Abstraction
{
    public interface IHavePhysicalAddress
    {
        PhysicalAddress MacAddress { get; }
    }
}
