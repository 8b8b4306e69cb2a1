/*
 * Base for links reached at one IP endpoint, set once at construction, which exposes that address
 * through IHaveIP and holds a UdpBucket set from inside the assembly.
 */
using System.Net;
using DalroVio.Network.Abstraction.Udp;

using DalroVio.Network.EventArguments;


namespace DalroVio.Network.Abstraction
{
	public abstract class SocketLink : Link, IHaveIP
	{
		protected SocketLink(IPEndPoint endPoint, LinkManager manager, string id) : base(id, manager)
		{
			EndPoint = endPoint;
		}

		/// <summary>
		/// An explicit implementation, so the address is reachable only through an IHaveIP
		/// reference, not as a public member of the link.
		/// </summary>
		IPAddress IHaveIP.IpAddress => EndPoint.Address;

		internal UdpBucket Bucket
		{
			get; set;
		}
		/// <summary>
		/// EndPoint  for SocketLink
		/// </summary>
		public IPEndPoint EndPoint
		{
			get;
		}
	}
}
