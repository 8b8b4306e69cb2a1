using DalroVio.Network.Abstraction;

namespace DalroVio.Network.Interfaces
{
    /// <summary>
    /// A message whose bytes depend on the link manager that sends it (local address, port...);
    /// it reads them just before it is encoded.
    /// </summary>
    public interface IRequireLinkManagerMessage
    {
        void GetInfosFromLinkManager(LinkManager linkManager);
    }
}
