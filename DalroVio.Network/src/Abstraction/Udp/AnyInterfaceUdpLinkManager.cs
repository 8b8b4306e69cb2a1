/*
 * Receives UDP datagrams on a wildcard local address and hands each one to another Ethernet link
 * manager registered with the CommunicationManager, picked by matching remote port and address
 * reachability. Starting subscribes to the manager's add and remove events and seeds the candidate
 * list from the managers already registered; stopping unsubscribes and clears all state. The first
 * manager that claims a remote endpoint is cached, so later datagrams from that endpoint skip the
 * search. This manager creates no links and cannot send.
 */
using DalroVio.Network.Interfaces;

using System;
using System.Net;
using System.Linq;
using System.Collections.Generic;

namespace DalroVio.Network.Abstraction.Udp;

using Messages;
using Collections.Threading;

using EventArguments;
using DalroVio.Extensions;

/// <summary>
/// Allows receive on any learned Ethernet Address
/// </summary>
public class AnyInterfaceUdpLinkManager : UdpLinkManager
{
    /// <summary>
    /// Remote endpoint to claiming manager; entries last until that manager is removed or this one
    /// stops.
    /// </summary>
    private readonly ThreadSafeDictionary<IPEndPoint, IEthernetLinkManager> m_endpointsAssociations;
    private readonly ThreadSafeList<IEthernetLinkManager> m_linkManagers;
    private readonly CommunicationManager m_manager;

    public override bool CanSend => false;

    /// <summary>
    /// Leaves the bucket size effectively unbounded by passing Int32.MaxValue.
    /// </summary>
    public AnyInterfaceUdpLinkManager(int localPort, int remotePort, CommunicationManager manager) : this(localPort, remotePort, Int32.MaxValue, manager)
    {            
    }

    public AnyInterfaceUdpLinkManager(int localPort, int remotePort, int maxBucketSize, CommunicationManager manager) : 
        base(new IPEndPoint(IPAddress.Any, localPort), remotePort, maxBucketSize, IPAddress.Any, string.Empty)        
    {            
        m_manager = manager;
        m_linkManagers = new ThreadSafeList<IEthernetLinkManager>();
        m_endpointsAssociations = new ThreadSafeDictionary<IPEndPoint, IEthernetLinkManager>();
    }

    private void manager_LinkManagerAdded(object sender, LinkManagerAddedEventArgs e)
    {
        // Excluding itself keeps received bytes from being forwarded back into this manager.
        if (e.Manager != this)
        {
            if (e.Manager is IEthernetLinkManager ethManager)
            {
                m_linkManagers.Add(ethManager);
            }
        }
    }

    private void manager_LinkManagerRemoved(object sender, LinkManagerRemovedEventArgs e)
    {
        if (e.Manager != this)
        {
            if (e.Manager is IEthernetLinkManager ethManager)
            {
                m_linkManagers.Remove(ethManager);

                // ToList snapshots the matching pairs first, so the dictionary is not changed
                // while it is being enumerated.
                foreach (var item in m_endpointsAssociations
                                     .Where(x => x.Value == ethManager)
                                     .ToList())
                {
                    m_endpointsAssociations.Remove(item.Key);
                }
            }
        }
    }

    protected override UdpLink CreateLink(IPEndPoint endPoint)
    {
        throw new NotSupportedException("Link creation is not supported");
    }

    protected override void HandleReceivedBytes(byte[] buffer, IPEndPoint endPoint)
    {            
        if (!m_endpointsAssociations.TryGetValue(endPoint, out IEthernetLinkManager manager))
        {
            manager = m_linkManagers
                .FirstOrDefault(x => x.RemotePort == endPoint.Port && x.IsIPReachable(endPoint.Address));

            if (manager == null)
            {
                // Unmatched datagrams are dropped and not cached, so the search runs again for the
                // next datagram from the same endpoint.
                return;
            }

            m_endpointsAssociations[endPoint] = manager;
        }

        manager.ForceHandleBytes(buffer, endPoint);
    }

    protected override bool OnSend(Link to, byte[] data, int offset, int count, TimeSpan timeout, OutgoingMessage message)
    {
        throw new InvalidOperationException("This link manager cannot send data, can only receive");
    }

    protected override bool OnStart()
    {
        // Subscribing before taking the snapshot below means a manager added in between still
        // reaches the list.
        m_manager.LinkManagerAdded += manager_LinkManagerAdded;
        m_manager.LinkManagerRemoved += manager_LinkManagerRemoved;

        m_linkManagers.AddRangeIfNotExist(m_manager.LinkManagers.Values.OfType<IEthernetLinkManager>().Where(x => x != this));

        return base.OnStart();
    }
    
    protected override bool OnStop()
    {
        m_manager.LinkManagerAdded -= manager_LinkManagerAdded;
        m_manager.LinkManagerRemoved -= manager_LinkManagerRemoved;

        // Clearing both collections lets a later start rebuild them from the manager's current
        // state.
        m_linkManagers.Clear();
        m_endpointsAssociations.Clear();

        return base.OnStop();
    }
}
