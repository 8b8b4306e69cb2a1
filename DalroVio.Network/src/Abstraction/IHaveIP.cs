using System.Net;

namespace DalroVio.Network.Abstraction
{
    public interface IHaveIP
    {
        IPAddress IpAddress { get; }
    }
}
