/*
 * Holds the local times of the last send and receive for one UDP remote endpoint, stamped through
 * _OnSent and _OnReceived, and records at construction whether the endpoint address passes
 * CheckSubnet.
 */
using System;
using System.Net;

using DalroVio.Extensions;

namespace DalroVio.Network.Abstraction.Udp
{
    using Collections.Threading;

    public class UdpLink : SocketLink
    {
        private DateTime m_lastSend;
        private DateTime m_lastReceive;
                
        public override DateTime LastReceive => m_lastReceive;
        public override DateTime LastSend => m_lastSend;

        public bool BelongsToSubnet
        {
            get; private set;
        }

        protected UdpLink(IPEndPoint endPoint, UdpLinkManager manager, string id) : 
            base(endPoint, manager, id)
        {
            // Computed once, so it does not follow later changes to the local subnets.
            BelongsToSubnet = EndPoint.Address.CheckSubnet();
        }

        internal void _OnReceived()
        {
            m_lastReceive = DateTime.Now;
        }
        internal void _OnSent()
        {
            m_lastSend = DateTime.Now;
        }
    }
}
