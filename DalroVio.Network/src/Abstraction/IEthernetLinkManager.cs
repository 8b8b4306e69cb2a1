using System.Net;

namespace DalroVio.Network.Abstraction
{
    /// <summary>
    /// A link manager bound to one address of a network interface.
    /// </summary>
    public interface IEthernetLinkManager
    {
        IPEndPoint LocalEndPoint { get; }

        int RemotePort { get; }

        IPAddress SubnetMask { get; }

        /// <summary>
        /// The MAC address of the interface, as colon separated hex pairs.
        /// </summary>
        string InterfaceMacAddress { get; }

        /// <summary>
        /// True when the address lies in the subnet of this interface.
        /// </summary>
        bool IsIPReachable(IPAddress address);

        /// <summary>
        /// Handles bytes that another manager received for this one.
        /// </summary>
        void ForceHandleBytes(byte[] buffer, IPEndPoint endPoint);
    }
}
