/*
 * Keeps the traffic with the devices running over every registered link manager. Data a manager
 * receives goes through OnDataReceived, which joins it with the bytes held back from the last
 * arrival on that link, lets the protocol manager slice it into entries, and passes each entry to
 * HandleEntry to be translated, matched to a device (RegisterEntity for self-identifying messages,
 * FindEntity otherwise), checked against the link's pending requests and turned into operations
 * for that device. Sending and discovery go through GetConnection, which makes one Connection per
 * link on demand and only while both this manager and the link's manager run; DropLink ends it.
 * Start must run before anything is sent, and Stop drops every link. The connection and
 * receive-buffer maps are guarded by locks on themselves, the device and link-manager maps by
 * their write tokens.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Serial;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Enums;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Messages;

using Link = DalroVio.Network.Abstraction.Link;

namespace DalroVio.Network
{
    /// <summary>
    /// Runs the communication with the devices: holds the link managers, keeps a connection (send
    /// queue and pending requests) for every link, slices and translates what arrives with the
    /// protocol manager, makes a remote entity of every device that identifies itself and hands it
    /// the operations its messages mean.
    /// </summary>
    public class CommunicationManager : ICommunicationManager
    {
        /// <summary>
        /// Keyed by the link manager's UniqueId; LinkManagers is a read-only view over this same
        /// dictionary.
        /// </summary>
        private readonly ThreadSafeDictionary<string, LinkManager> m_linkManagers;
        /// <summary>
        /// Keyed by the device's unique id; RegisterEntity and TryAddRemoteEntity add,
        /// RemoveRemoteEntity takes away.
        /// </summary>
        private readonly ThreadSafeDictionary<string, RemoteEntity> m_remoteEntities;
        /// <summary>
        /// Addresses that UDP discovery also sends to one by one, besides the broadcast.
        /// </summary>
        private readonly ThreadSafeList<IPAddress> m_knownAddresses;
        /// <summary>
        /// One connection per link, made by GetConnection and removed by DropLink; every access
        /// locks on this dictionary.
        /// </summary>
        private readonly Dictionary<Link, Connection> m_connections = new Dictionary<Link, Connection>();
        /// <summary>
        /// Bytes left unsliced on a link that does not deliver whole packets, put in front of that
        /// link's next data; only leftovers of at most m_unhandledThreshold bytes are held.
        /// </summary>
        private readonly Dictionary<Link, byte[]> m_receiveBuffers = new Dictionary<Link, byte[]>();
        /// <summary>
        /// Handed to every new Connection.
        /// </summary>
        private readonly int m_priorities;
        /// <summary>
        /// Not checked: at zero or below, every leftover byte count is above it, so leftovers are
        /// always flushed rather than held.
        /// </summary>
        private readonly int m_unhandledThreshold;
        /// <summary>
        /// Volatile because link-manager event handlers read it from their own threads.
        /// </summary>
        private volatile bool m_isRunning;
        private SerialPortsManager m_serialPortsHandler;

        /// <summary>
        /// Only priorities is validated; name and unhandledThreshold are stored as given.
        /// </summary>
        public CommunicationManager(string name, int priorities, int unhandledThreshold)
        {
            if (priorities <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(priorities), "The value must be greater than zero");
            }

            Name = name;
            m_priorities = priorities;
            m_unhandledThreshold = unhandledThreshold;
            ProtocolManager = new ProtocolManager();
            m_linkManagers = new ThreadSafeDictionary<string, LinkManager>();
            LinkManagers = new ThreadSafeReadOnlyDictionary<string, LinkManager>(m_linkManagers);
            m_remoteEntities = new ThreadSafeDictionary<string, RemoteEntity>();
            m_knownAddresses = new ThreadSafeList<IPAddress>();
        }

        #region Events

        public event EventHandler<CommunicationManagerEventArgs> Started;
        public event EventHandler<CommunicationManagerEventArgs> Stopped;
        public event EventHandler<LinkManagerAddedEventArgs> LinkManagerAdded;
        public event EventHandler<LinkManagerRemovedEventArgs> LinkManagerRemoved;
        public event EventHandler<RemoteEntityFoundEventArgs> RemoteEntityFound;
        public event EventHandler<RemoteEntityFoundEventArgs> RemoteEntityInformationsChanged;
        public event EventHandler<RemoteEntityRemovingEventArgs> RemoteEntityRemoving;
        public event EventHandler<RemoteEntityRemovedEventArgs> RemoteEntityRemoved;
        public event EventHandler<IncomingMessageReceivedEventArgs> MessageReceived;
        public event EventHandler<OutgoingMessageSentEventArgs> MessageSent;
        public event EventHandler<OutgoingMessageSendFailedEventArgs> MessageSendFailed;
        public event EventHandler<MessageIgnoredEventArgs> MessageIgnored;
        public event EventHandler<MessageDiscardedEventArgs> MessageDiscarded;
        public event EventHandler<InvalidMessageReceivedEventArgs> InvalidMessageReceived;
        public event EventHandler<UntraslatableMessageReceivedEventArgs> UntranslatableMessageReceived;
        public event EventHandler<ReceiveBufferFlushedEventArgs> BufferFlushed;
        public event EventHandler<RequestMessageTimedOutEventArgs> RequestMessageTimedOut;
        public event EventHandler<RequestMessageFailedEventArgs> RequestMessageFailed;

        #endregion

        #region Properties

        public string Name { get; }

        public ProtocolManager ProtocolManager { get; }

        /// <summary>
        /// How the public event socket of the devices runs; in one-way publish mode the protocol handlers probe the devices.
        /// </summary>
        public PublicEventSocketRunMode PublicEventSocketMode { get; set; }

        public bool IsRunning => m_isRunning;

        public IThreadSafeList<IPAddress> KnownAddresses => m_knownAddresses;

        public IThreadSafeReadOnlyDictionary<string, LinkManager> LinkManagers { get; }

        /// <summary>
        /// The devices known so far (a copy: it does not change while it is walked).
        /// </summary>
        public IReadOnlyList<RemoteEntity> RemoteEntities => m_remoteEntities.Values.ToList();

        /// <summary>
        /// Watches the serial ports coming and going (made on first use).
        /// </summary>
        public SerialPortsManager SerialPortsHandler
        {
            get
            {
                // With this overload, threads that race may each build a SerialPortsManager, but
                // only the first one stored is kept and returned to all of them.
                return LazyInitializer.EnsureInitialized(ref m_serialPortsHandler, () => new SerialPortsManager(SerialPortsManager.ChangesDetectMode.Timer));
            }
        }

        #endregion

        #region Static helpers

        /// <summary>
        /// The interfaces that are up and carry IPv4 traffic (loopback left out).
        /// </summary>
        public static IEnumerable<NetworkInterface> GetAvailableNetworkInterfaces()
        {
            NetworkInterface[] interfaces;
            try
            {
                // Listing the interfaces can throw NetworkInformationException; that is logged and
                // an empty sequence returned instead.
                interfaces = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (NetworkInformationException ex)
            {
                ex.LogAsWarning("Can't list the network interfaces");
                return Enumerable.Empty<NetworkInterface>();
            }

            // The filter is deferred, so the status of each interface is read when the result is
            // enumerated, not here.
            return interfaces.Where(nic => nic.OperationalStatus == OperationalStatus.Up &&
                                           nic.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                                           nic.Supports(NetworkInterfaceComponent.IPv4));
        }

        /// <summary>
        /// The IPv4 unicast addresses of the interface.
        /// </summary>
        public static IEnumerable<UnicastIPAddressInformation> GetAddressInformations(NetworkInterface networkInterface)
        {
            // Entries without an address are skipped, and only IPv4 addresses are kept.
            return networkInterface.GetIPProperties().UnicastAddresses.Where(a => a?.Address != null && a.Address.AddressFamily == AddressFamily.InterNetwork);
        }

        #endregion

        #region Start and stop

        /// <summary>
        /// Calling it while running does nothing.
        /// </summary>
        public void Start()
        {
            if (m_isRunning)
            {
                return;
            }

            // The flag is set before the managers start, so a link that connects during
            // StartManager already gets a connection from GetConnection, which refuses while the
            // flag is false.
            m_isRunning = true;
            // A snapshot, so managers added or removed meanwhile do not break the loop.
            foreach (LinkManager manager in m_linkManagers.Values.ToList())
            {
                StartManager(manager);
            }

            Started?.Invoke(this, new CommunicationManagerEventArgs(this));
        }

        /// <summary>
        /// Calling it while stopped does nothing.
        /// </summary>
        public void Stop()
        {
            if (!m_isRunning)
            {
                return;
            }

            // Cleared first so GetConnection makes no new connections while the managers stop and
            // the links are dropped.
            m_isRunning = false;
            foreach (LinkManager manager in m_linkManagers.Values.ToList())
            {
                manager.Stop();
            }

            // GetConnectedLinks copies the keys, since DropLink removes each link from
            // m_connections inside the loop.
            foreach (Link link in GetConnectedLinks())
            {
                DropLink(link);
            }

            Stopped?.Invoke(this, new CommunicationManagerEventArgs(this));
        }

        /// <summary>
        /// Returns false and changes nothing when a manager with the same UniqueId is registered
        /// already; the check and the add share one write lock.
        /// </summary>
        public bool AddLinkManager(LinkManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException(nameof(manager));
            }

            using (var token = m_linkManagers.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (m_linkManagers.ContainsKey(manager.UniqueId))
                {
                    return false;
                }

                m_linkManagers.Add(manager.UniqueId, manager);
            }

            // The handlers are attached outside the lock and before the manager starts, so no link
            // event of a newly started manager is missed.
            manager.LinkConnected += OnLinkConnected;
            manager.LinkDisconnected += OnLinkDisconnected;
            manager.DataReceived += OnDataReceived;

            if (m_isRunning)
            {
                StartManager(manager);
            }

            LinkManagerAdded?.Invoke(this, new LinkManagerAddedEventArgs(manager));
            return true;
        }

        /// <summary>
        /// Only the very instance registered under the id is removed; another instance with the
        /// same UniqueId gives false.
        /// </summary>
        public bool RemoveLinkManager(LinkManager manager)
        {
            if (manager == null)
            {
                return false;
            }

            bool removed;
            using (var token = m_linkManagers.Lock.CreateWriteToken())
            {
                token.Acquire();
                removed = m_linkManagers.TryGetValue(manager.UniqueId, out LinkManager known) && known == manager && m_linkManagers.Remove(manager.UniqueId);
            }

            if (!removed)
            {
                return false;
            }

            // The manager is stopped before its links are dropped, and its handlers are detached
            // only after that.
            manager.Stop();
            // Only the links of this manager; connections of the other managers stay.
            foreach (Link link in GetConnectedLinks().Where(l => l.Manager == manager))
            {
                DropLink(link);
            }

            manager.LinkConnected -= OnLinkConnected;
            manager.LinkDisconnected -= OnLinkDisconnected;
            manager.DataReceived -= OnDataReceived;

            LinkManagerRemoved?.Invoke(this, new LinkManagerRemovedEventArgs(manager));
            return true;
        }

        /// <summary>
        /// Managers that run already are left as they are; a manager that fails to start is only
        /// logged, and no error reaches the caller.
        /// </summary>
        private void StartManager(LinkManager manager)
        {
            if (!manager.IsRunning && !manager.Start())
            {
                LogManager.WriteWarning($"Communication manager {Name}: link manager {manager.UniqueId} did not start");
            }
        }

        #endregion

        #region Remote entities

        public bool GetRemoteEntity(string uniqueId, out RemoteEntity entity)
        {
            // A null id gives false with entity set to null.
            entity = null;
            return uniqueId != null && m_remoteEntities.TryGetValue(uniqueId, out entity);
        }

        public bool TryGetEntityLink(RemoteEntity entity, out Link link)
        {
            // The out link is the device's last link even when the result is false because the
            // device is not connected.
            link = entity?._Link;
            return link != null && entity.IsConnected;
        }

        public bool IsRemoteEntityReachable(RemoteEntity entity)
        {
            // Also needs the device's link manager to be running, which TryGetEntityLink does not
            // check.
            return entity != null && entity.IsConnected && entity._Link?.Manager?.IsRunning == true;
        }

        /// <summary>
        /// Adds a device a saved system knew, before it is found on the network; false when it is
        /// known already.
        /// </summary>
        public bool TryAddRemoteEntity(string communicationId, string uniqueId, string protocolId, string modelId, string roleInfo, string serial)
        {
            // No easy-swap id and an empty project id.
            return TryAddRemoteEntity(communicationId, uniqueId, protocolId, modelId, roleInfo, serial, null, Guid.Empty);
        }

        /// <summary>
        /// Adds a device a saved system knew, with the easy-swap id and the cloud-monitoring project it had; false
        /// when it is known already.
        /// </summary>
        public bool TryAddRemoteEntity(string communicationId, string uniqueId, string protocolId, string modelId, string roleInfo, string serial, string easySwapId, Guid universoProjectId)
        {
            // A null or empty unique id is refused with false.
            if (string.IsNullOrEmpty(uniqueId))
            {
                return false;
            }

            // The entity is built before the duplicate check; when the id is known already it is
            // simply dropped.
            var entity = new RemoteEntity(this, uniqueId, modelId, serial) { RoleInfo = roleInfo, EasySwapId = easySwapId, UniversoProjectId = universoProjectId };
            // The address is read from the communication id by GetAddressFromCommunicationId.
            entity._SetKnownCommunication(communicationId, protocolId, GetAddressFromCommunicationId(communicationId));

            using (var token = m_remoteEntities.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (m_remoteEntities.ContainsKey(uniqueId))
                {
                    return false;
                }

                m_remoteEntities.Add(uniqueId, entity);
            }

            // Raised outside the lock, only for a device that was really added.
            RemoteEntityFound?.Invoke(this, new RemoteEntityFoundEventArgs(entity));
            return true;
        }

        /// <summary>
        /// Forgets the device; with rediscover a discovery follows so that a device still on the
        /// network comes back.
        /// </summary>
        public bool RemoveRemoteEntity(string uniqueId, bool rediscover)
        {
            if (!GetRemoteEntity(uniqueId, out RemoteEntity entity))
            {
                return false;
            }

            // A RemoteEntityRemoving handler can cancel the removal, and then false is returned
            // and the device stays.
            var removingArgs = new RemoteEntityRemovingEventArgs(entity);
            RemoteEntityRemoving?.Invoke(this, removingArgs);
            // Remove also fails when another thread took the device out after the lookup.
            if (removingArgs.IsRemoveCanceled || !m_remoteEntities.Remove(uniqueId))
            {
                return false;
            }

            // The device is marked disconnected and loses its link only once it is out of the
            // dictionary.
            entity._SetConnected(false);
            entity._ForgetLink();
            RemoteEntityRemoved?.Invoke(this, new RemoteEntityRemovedEventArgs(entity));

            // A stopped manager sends no discovery.
            if (rediscover && m_isRunning)
            {
                Discovery();
            }

            return true;
        }

        /// <summary>
        /// The host saw the device go: its link is let go when no other connected device uses it, so
        /// the device is found afresh.
        /// </summary>
        public void RemoteEntityHasBeenDisconected(string uniqueId)
        {
            // Only acts on a known device that is already marked disconnected; a connected one is
            // left alone.
            if (!GetRemoteEntity(uniqueId, out RemoteEntity entity) || entity.IsConnected)
            {
                return;
            }

            Link link = entity._Link;
            // The link is forgotten first, so the check below does not count this device.
            entity._ForgetLink();
            // Only dedicated links are forced down; a link of another kind stays, and so does a
            // dedicated one that a connected device still uses.
            if (link != null && link.Manager.LinksKind == LinkKind.Dedicated &&
                !m_remoteEntities.Values.Any(e => e._Link == link && e.IsConnected))
            {
                link.Manager.ForceDisconnect(link);
            }
        }

        #endregion

        #region Discovery and probe

        /// <summary>
        /// Broadcasts the discovery messages of every protocol on every running link manager, and
        /// sends them to the known addresses too.
        /// </summary>
        public void Discovery()
        {
            if (!m_isRunning)
            {
                return;
            }

            // Only running managers that can send take part; the snapshot keeps the loop apart
            // from concurrent changes.
            foreach (LinkManager manager in m_linkManagers.Values.Where(m => m.IsRunning && m.CanSend).ToList())
            {
                foreach (IProtocolHandler handler in ProtocolManager.GetHandlers(manager))
                {
                    // A handler may give null or null entries; both are skipped.
                    OutgoingMessage[] messages = handler.GetDiscoveryMessages(ProtocolManager, manager) ?? Array.Empty<OutgoingMessage>();
                    foreach (OutgoingMessage message in messages.Where(m => m != null))
                    {
                        // Sent without an entity and forced, on the manager's broadcast link.
                        SendOnLink(manager.BroadcastLink, null, message);

                        // A UDP manager also sends every message to each known address at its
                        // remote port, so with two known addresses each discovery message leaves
                        // it three times.
                        if (manager is UdpLinkManager udp)
                        {
                            // A copy of the list, so addresses added meanwhile do not break the
                            // loop.
                            foreach (IPAddress address in m_knownAddresses.ToArray())
                            {
                                SendOnLink(udp.GetLink(new IPEndPoint(address, udp.RemotePort)), null, message);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks each of the devices to answer, where it was last seen or, when that is unknown, on
        /// every running link manager.
        /// </summary>
        public void Discovery(IList<RemoteEntity> entitiesToDiscover)
        {
            // Nothing happens when stopped or when the list is null; null entries are skipped.
            if (!m_isRunning || entitiesToDiscover == null)
            {
                return;
            }

            foreach (RemoteEntity entity in entitiesToDiscover.Where(e => e != null))
            {
                Link known = entity._Link;
                // A device whose last link still has a running manager is asked only there, and
                // the continue skips every other manager.
                if (known != null && known.Manager.IsRunning)
                {
                    // The device's own handler when it has one, else every handler of that
                    // manager.
                    IEnumerable<IProtocolHandler> handlers = entity._Handler != null ? new[] { entity._Handler } : ProtocolManager.GetHandlers(known.Manager);
                    foreach (IProtocolHandler handler in handlers)
                    {
                        // A null discovery message is dropped by SendOnLink.
                        SendOnLink(known, null, handler.GetDiscoveryMessage(entity, known.Manager));
                    }

                    continue;
                }

                foreach (LinkManager manager in m_linkManagers.Values.Where(m => m.IsRunning && m.CanSend).ToList())
                {
                    Link link = manager.BroadcastLink;
                    // On UDP a device with a known IP address is asked directly at the remote
                    // port; otherwise the broadcast link is used.
                    if (manager is UdpLinkManager udp && entity.CommunicationAddress?.Address is IPAddress address)
                    {
                        link = udp.GetLink(new IPEndPoint(address, udp.RemotePort));
                    }

                    foreach (IProtocolHandler handler in ProtocolManager.GetHandlers(manager))
                    {
                        SendOnLink(link, null, handler.GetDiscoveryMessage(entity, manager));
                    }
                }
            }
        }

        /// <summary>
        /// Checks the device still answers: a connected one gets its protocol's probe message (its
        /// failure disconnects the device), one that is not connected is looked for again.
        /// </summary>
        public void Probe(string uniqueId)
        {
            // Nothing happens when stopped or when the id is unknown.
            if (!m_isRunning || !GetRemoteEntity(uniqueId, out RemoteEntity entity))
            {
                return;
            }

            Link link = entity._Link;
            // Without a connection, a link or a handler the probe cannot be built, so the device
            // is looked for again.
            if (!entity.IsConnected || link == null || entity._Handler == null)
            {
                Discovery(new[] { entity });
                return;
            }

            OutgoingMessage probe = entity._Handler.GetProbeMessage(entity, link.Manager);
            // A handler with no probe message sends nothing.
            if (probe != null)
            {
                // Forced, so it goes out even when it would otherwise be held back.
                _Send(entity, probe, true);
            }
        }

        #endregion

        #region Sending

        /// <summary>
        /// Sends a message of the entity on its link; null when it was queued.
        /// </summary>
        internal bool? _Send(RemoteEntity entity, OutgoingMessage message, bool force)
        {
            // Without a link, or with no connection because this manager or the link's manager is
            // stopped, nothing is sent, a warning is logged and false is returned.
            Link link = entity._Link;
            Connection connection = link == null ? null : GetConnection(link);
            if (connection == null)
            {
                LogManager.WriteWarning($"Communication manager {Name}: no link to send '{message}' to {entity.UniqueId}");
                return false;
            }

            return connection.Send(entity, message, force);
        }

        /// <summary>
        /// Null links and messages are ignored, and so is a link that gets no connection, so
        /// discovery on a stopped manager sends nothing.
        /// </summary>
        private void SendOnLink(Link link, RemoteEntity entity, OutgoingMessage message)
        {
            if (link == null || message == null)
            {
                return;
            }

            GetConnection(link)?.Send(entity, message, true);
        }

        /// <summary>
        /// A known connection is returned whatever the running state; a new one is made only while
        /// both this manager and the link's manager run.
        /// </summary>
        private Connection GetConnection(Link link)
        {
            lock (m_connections)
            {
                if (!m_connections.TryGetValue(link, out Connection connection))
                {
                    if (!m_isRunning || !link.Manager.IsRunning)
                    {
                        return null;
                    }

                    connection = new Connection(this, link, m_priorities);
                    // Detached again in DropLink when the connection is removed.
                    connection.LinkBusyStatusChanged += OnConnectionLinkBusyStatusChanged;
                    m_connections.Add(link, connection);
                }

                return connection;
            }
        }

        internal void _OnMessageSent(Link link, RemoteEntity entity, OutgoingMessage message)
        {
            MessageSent?.Invoke(this, new OutgoingMessageSentEventArgs(link, entity, message));
        }

        internal void _OnMessageSendFailed(Link link, RemoteEntity entity, OutgoingMessage message)
        {
            MessageSendFailed?.Invoke(this, new OutgoingMessageSendFailedEventArgs(link, entity, message));
            // The entity is null for broadcast and discovery sends, so only device messages reach
            // a device.
            entity?._OnMessageSendFailed(message);
        }

        internal void _OnRequestTimedOut(Link link, RemoteEntity entity, RequestMessage request, int availableRetries, int priority)
        {
            RequestMessageTimedOut?.Invoke(this, new RequestMessageTimedOutEventArgs(link, entity, request, availableRetries, priority));
        }

        internal void _OnRequestFailed(Link link, RemoteEntity entity, RequestMessage request)
        {
            RequestMessageFailed?.Invoke(this, new RequestMessageFailedEventArgs(link, entity, request));
            // The device decides whether the failed request means it stopped answering; only then
            // is it marked disconnected.
            if (entity != null && entity._OnRequestFailed(request))
            {
                LogManager.WriteNetworkTrace($"Communication manager {Name}: {entity.UniqueId} stopped answering on {link}");
                entity._SetConnected(false);
            }
        }

        private void OnConnectionLinkBusyStatusChanged(object sender, LinkBusyStatusEventArgs args)
        {
            // The busy state is handed to every device whose last link is this one.
            Link link = ((Connection)sender).Link;
            foreach (RemoteEntity entity in m_remoteEntities.Values.Where(e => e._Link == link).ToList())
            {
                entity._OnLinkBusyStatusChanged(args.IsBusy);
            }
        }

        #endregion

        #region Links

        private void OnLinkConnected(object sender, LinkEventArgs args)
        {
            // Makes the connection at once, so it is ready before the first data or send on the
            // link.
            GetConnection(args.Link);
        }

        private void OnLinkDisconnected(object sender, LinkEventArgs args)
        {
            // A disconnected link loses its connection and its held bytes, and its devices are
            // marked disconnected.
            DropLink(args.Link);
        }

        private List<Link> GetConnectedLinks()
        {
            lock (m_connections)
            {
                // A copy made under the lock, so callers can drop links while walking it.
                return m_connections.Keys.ToList();
            }
        }

        /// <summary>
        /// The link is gone: its connection fails what it still holds and the devices reached only
        /// through it are disconnected.
        /// </summary>
        private void DropLink(Link link)
        {
            Connection connection;
            lock (m_connections)
            {
                // Removed and detached under the lock, so no busy event of this connection reaches
                // the devices afterwards.
                if (m_connections.Remove(link, out connection))
                {
                    connection.LinkBusyStatusChanged -= OnConnectionLinkBusyStatusChanged;
                }
            }

            lock (m_receiveBuffers)
            {
                // Held leftover bytes belong to the dead link and are thrown away.
                m_receiveBuffers.Remove(link);
            }

            // Disposed outside both locks; the summary says it fails what it still holds.
            connection?.Dispose();

            foreach (RemoteEntity entity in m_remoteEntities.Values.Where(e => e._Link == link).ToList())
            {
                // The devices are only marked disconnected; they keep the link as their last one,
                // so Discovery can still ask there.
                entity._SetConnected(false);
            }
        }

        #endregion

        #region Receiving

        private void OnDataReceived(object sender, LinkDataReceivedEventArgs args)
        {
            Link link = args.Link;
            byte[] buffer;
            int offset;
            int count;

            lock (m_receiveBuffers)
            {
                // Links that deliver whole packets, and links with nothing held, are sliced
                // straight from the arrived data.
                if (link.ReceiveSlicedPackets || !m_receiveBuffers.TryGetValue(link, out byte[] pending))
                {
                    buffer = args.Data;
                    offset = args.Offset;
                    count = args.Count;
                }
                else
                {
                    // Held bytes go first: 3 held and 5 arrived give an 8-byte buffer sliced from
                    // offset 0 with count 8.
                    buffer = new byte[pending.Length + args.Count];
                    Buffer.BlockCopy(pending, 0, buffer, 0, pending.Length);
                    Buffer.BlockCopy(args.Data, args.Offset, buffer, pending.Length, args.Count);
                    offset = 0;
                    count = buffer.Length;
                }

                // Taken out whatever the path; only a new leftover puts an entry back.
                m_receiveBuffers.Remove(link);
            }

            HandleableEntry[] entries;
            int consumed;
            try
            {
                // Slice returns the entries it cut and, in consumed, how many bytes from offset
                // they used.
                entries = ProtocolManager.Slice(link, buffer, offset, count, out consumed);
            }
            catch (ConflictingProtocolsException ex)
            {
                // With conflicting protocols nothing is handled: the whole buffer, held bytes
                // included, is reported flushed and nothing is kept.
                LogManager.WriteWarning($"Communication manager {Name}: {ex.Message}");
                BufferFlushed?.Invoke(this, new ReceiveBufferFlushedEventArgs(link, buffer.ToSubArray(offset, count)));
                return;
            }

            // With count 8 and consumed 6, 2 bytes remain; they are held when the threshold is 2
            // or more, and flushed when it is below 2.
            int remaining = count - consumed;
            // Links that deliver whole packets never hold leftovers; unsliced bytes there are
            // simply dropped.
            if (!link.ReceiveSlicedPackets && remaining > 0)
            {
                byte[] tail = buffer.ToSubArray(offset + consumed, remaining);
                if (remaining > m_unhandledThreshold)
                {
                    BufferFlushed?.Invoke(this, new ReceiveBufferFlushedEventArgs(link, tail));
                }
                else
                {
                    lock (m_receiveBuffers)
                    {
                        m_receiveBuffers[link] = tail;
                    }
                }
            }

            // The leftover is stored before the entries are handled, and each entry gets its own
            // try, so one failing entry neither stops the rest nor loses bytes.
            foreach (HandleableEntry entry in entries)
            {
                try
                {
                    HandleEntry(link, entry);
                }
                catch (Exception ex)
                {
                    ex.LogAsWarning($"Communication manager {Name}: exception while handling {entry} from {link}");
                }
            }
        }

        private void HandleEntry(Link link, HandleableEntry entry)
        {
            IProtocolHandler handler = entry.Handler;
            // The entry's own handler, chosen by the slicer, translates it.
            IncomingMessage message = handler.Translate(link, entry);
            // A null translation is reported with the entry's bytes and goes no further.
            if (message == null)
            {
                UntranslatableMessageReceived?.Invoke(this, new UntraslatableMessageReceivedEventArgs(link, entry.Data.ToSubArray(entry.Offset, entry.Count)));
                return;
            }

            if (!message.IsValid)
            {
                InvalidMessageReceived?.Invoke(this, new InvalidMessageReceivedEventArgs(link, message, entry.Data, entry.Offset, entry.Count));
                return;
            }

            // A message that identifies its device with a non-empty unique id registers or
            // refreshes it; any other message must match a device already on the link.
            RemoteEntity entity = message is IInitializationMessage init && !string.IsNullOrEmpty(init.UniqueId)
                ? RegisterEntity(link, handler, message, init)
                : FindEntity(link, handler, message.SourceId);

            // Data from no known device is only reported.
            if (entity == null)
            {
                MessageDiscarded?.Invoke(this, new MessageDiscardedEventArgs(link, message));
                return;
            }

            // The device learns of the message before the request check, so it counts even when it
            // is then ignored.
            entity._OnMessageReceived();

            // This may make the connection; without one the message counts as unexpected with the
            // default reason.
            Connection connection = GetConnection(link);
            RequestMessage reference = null;
            string reason = "No connection for the link";
            // The connection matches the message against its requests and gives back the request
            // it answers, or a reason why it is not expected.
            bool expected = connection != null && connection._OnMessageReceived(message, out reference, out reason);
            // Unexpected messages go to the device's conversion context and the MessageIgnored
            // event and give no operations, but identifying messages always go on.
            if (!expected && !(message is IInitializationMessage))
            {
                entity.GetConversionContext()?._OnUnsubscribedMessage(message);
                MessageIgnored?.Invoke(this, new MessageIgnoredEventArgs(link, entity, message, reason));

                return;
            }

            MessageReceived?.Invoke(this, new IncomingMessageReceivedEventArgs(link, entity, message));

            // The device's context when it has one, else a new one from the handler.
            ConversionContext context = entity.GetConversionContext() ?? handler.CreateConversionContext(entity);
            // The command of the request the message answers; reference is null for unsolicited
            // messages.
            Command command = entity._GetCommand(reference, true);
            foreach (Operation operation in handler.Convert(context, reference, message) ?? Enumerable.Empty<Operation>())
            {
                if (operation == null)
                {
                    continue;
                }

                // Operations the handler did not tie to a command get that one.
                if (operation.Command == null)
                {
                    operation.Command = command;
                }

                entity._OnOperation(operation);
            }
        }

        /// <summary>
        /// The device that identified itself with the message, made known and connected through
        /// the link.
        /// </summary>
        private RemoteEntity RegisterEntity(Link link, IProtocolHandler handler, IncomingMessage message, IInitializationMessage init)
        {
            // found is true only when the device is new, decided under the write lock.
            bool found = false;
            RemoteEntity entity;
            using (var token = m_remoteEntities.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (!m_remoteEntities.TryGetValue(init.UniqueId, out entity))
                {
                    entity = new RemoteEntity(this, init.UniqueId, init.ModelId, init.SerialNumber);
                    m_remoteEntities.Add(init.UniqueId, entity);
                    found = true;
                }
            }

            // The identity fields joined with '|' before and after the update; any difference
            // counts as a change.
            string before = $"{entity.ModelId}|{entity.SerialNumber}|{entity.FirmwareVersionString}|{entity.DiscoveryString}|{entity.UniversoProjectId}";
            // Null fields in the message keep the values known before.
            entity.ModelId = init.ModelId ?? entity.ModelId;
            entity.SerialNumber = init.SerialNumber ?? entity.SerialNumber;
            entity._SetIdentity(message);
            bool changed = before != $"{entity.ModelId}|{entity.SerialNumber}|{entity.FirmwareVersionString}|{entity.DiscoveryString}|{entity.UniversoProjectId}";

            // The device's link, handler, protocol id and address are always replaced with those
            // of this message.
            entity._SetCommunication(link, handler, message.SourceId, GetAddress(link, message.SourceId));

            // Connected first: a host that learns of the device sees it connected already.
            entity._SetConnected(true);

            // A new device raises RemoteEntityFound, a known one whose identity changed raises
            // RemoteEntityInformationsChanged, and any other known one raises nothing.
            if (found)
            {
                RemoteEntityFound?.Invoke(this, new RemoteEntityFoundEventArgs(entity));
            }
            else if (changed)
            {
                RemoteEntityInformationsChanged?.Invoke(this, new RemoteEntityFoundEventArgs(entity));
            }

            return entity;
        }

        /// <summary>
        /// The device the message comes from: the one on the link with the message's source id,
        /// else the only device of a dedicated link.
        /// </summary>
        private RemoteEntity FindEntity(Link link, IProtocolHandler handler, string sourceId)
        {
            // Only devices whose last link is this one are candidates.
            List<RemoteEntity> onLink = m_remoteEntities.Values.Where(e => e._Link == link).ToList();
            // A device with no handler yet matches any handler; otherwise handler and protocol id
            // must both match.
            RemoteEntity entity = onLink.FirstOrDefault(e => e.ProtocolId == sourceId && (e._Handler == null || e._Handler == handler));
            // On a dedicated link that one device takes the message even when the ids differ; with
            // two or more devices it is discarded.
            if (entity == null && link.Manager.LinksKind == LinkKind.Dedicated && onLink.Count == 1)
            {
                entity = onLink[0];
            }

            return entity;
        }

        /// <summary>
        /// Socket links give their endpoint's IP, serial links the port name with the protocol id,
        /// other links the empty address.
        /// </summary>
        private static CommunicationAddress GetAddress(Link link, string protocolId)
        {
            switch (link)
            {
                case SocketLink socketLink:
                    return new CommunicationAddress(socketLink.EndPoint.Address);
                case Abstraction.Zmq.SocketLink zmqLink:
                    return new CommunicationAddress(zmqLink.IpAddress);
                case SerialLink serialLink:
                    return new CommunicationAddress(new SerialAddress(serialLink.PortName, protocolId));
                default:
                    return CommunicationAddress.Empty;
            }
        }

        /// <summary>
        /// The device address at the end of a link id ("..._192.168.1.20:8001" gives 192.168.1.20).
        /// </summary>
        private static CommunicationAddress GetAddressFromCommunicationId(string communicationId)
        {
            if (string.IsNullOrEmpty(communicationId))
            {
                return CommunicationAddress.Empty;
            }

            // Without an underscore LastIndexOf gives -1, so the whole id is taken; "abc" is then
            // not an IP address and gives the empty address.
            string tail = communicationId.Substring(communicationId.LastIndexOf('_') + 1);
            // A port after a colon is cut off before parsing.
            int colon = tail.IndexOf(':');
            if (colon >= 0)
            {
                tail = tail.Substring(0, colon);
            }

            return IPAddress.TryParse(tail, out IPAddress address) ? new CommunicationAddress(address) : CommunicationAddress.Empty;
        }

        #endregion
    }
}
