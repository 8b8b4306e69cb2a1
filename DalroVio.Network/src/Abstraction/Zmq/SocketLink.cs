using System.Net;
using System.Net.Sockets;
using DalroVio.Network.Abstraction.Udp;

namespace DalroVio.Network.Abstraction.Zmq{
    /// <summary>
    /// A socket link is essentially an Ethernet link. The below methods list the various protocols allowed through 
    /// the socket link.
    /// </summary>
    public abstract class SocketLink:Link,IHaveIP{
        /// <summary>
        /// Internal, so only code in this assembly can attach or read the UDP bucket; nothing in
        /// this class sets it.
        /// </summary>
        internal UdpBucket _Bucket { get; set; }

        /// <summary>
        /// This is the TCP socket information for the link manager this link belongs to.
        /// </summary>
        protected IPEndPoint m_EndPoint;

        /// <summary>
        /// This is the constructor of the SocketLink
        /// </summary>
        public SocketLink(IPEndPoint endPoint, LinkManager manager, string id):base(id,manager){
            // The end point is stored as given, with no null check, so IpAddress throws on first
            // read if null was passed.
            m_EndPoint = endPoint;
        }

        /// <summary>
        /// This is the IP socket address.
        /// </summary>
        public virtual IPAddress IpAddress{
            get{
                return m_EndPoint.Address;
            }
        }

        /// <summary>
        /// The socket end point information.
        /// </summary>
        public IPEndPoint EndPoint{
            // Returns the stored instance itself, so callers see any change made to it.
            get{
                return m_EndPoint;
            }
        }
    }
}
