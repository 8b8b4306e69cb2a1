using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DalroVio;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Extensions.LinqSafe;
using DalroVio.Network;
using DalroVio.Utilities;
using DalroVio.Versioning;
using DalroVio.Events;
using DalroVio.Network.Abstraction;
using DalroVio.Entities.Communication;

namespace DalroVio.Audio.Common.InstallSys.Discovery
{
    /// <summary>
    /// Discovery Manager for Install-Sys (4221 discovery)
    /// </summary>
    public class InstSysDiscoveryManager
    {
        # region internal classes

        /// <summary>
        /// Local Host Server class for preview
        /// </summary>
        private class LocalHostServerDevice : InstSysRemoteDevice
        {
            /// <summary>
            /// Dummy Nic for localhost
            /// </summary>
            public static readonly NICDetails LocalHostNic = new NICDetails(String.Empty, String.Empty, NICState.Offline, NICType.Unknown);

            /// <summary>
            /// Creates a new <see cref="LocalHostServerDevice"/>
            /// </summary>
            public LocalHostServerDevice()
                : base(new CommunicationAddress(IPAddress.Parse("127.0.0.1")), Guid.Empty, DeviceType.Server,
                    "HOST", "LOCAL", String.Empty, String.Empty, String.Empty, String.Empty,
                    false, getServerPort(), getWebSocketPort(), LocalHostNic, true)
            { }

            /// <summary>
            /// Returns the web server callback port
            /// </summary>
            private static uint getServerPort()
            {
                switch( VersionHandler.Type )
                {
                    case VersionType.Arc:
                        return 40469;
                    case VersionType.Core:
                        return 40569;
                    case VersionType.Designer:
                        return 40669;
                    case VersionType.Director:
                        return 40769;
                    case VersionType.Transformer:
                        return 8080;
                    default:
                        return 8080;
                }
            }

            /// <summary>
            /// Returns the web socket server callback port
            /// </summary>
            private static uint getWebSocketPort()
            {
                switch( VersionHandler.Type )
                {
                    case VersionType.Arc:
                        return 40470;
                    case VersionType.Core:
                        return 40570;
                    case VersionType.Designer:
                        return 40670;
                    case VersionType.Director:
                        return 40770;
                    case VersionType.Transformer:
                        return 8081;
                    default:
                        return 8081;
                }
            }

            /// <inheritdoc/>
            protected override bool GetIsReachable()
            {
                return true;
            }
        }

        /// <summary>
        /// Handles the discovering nics
        /// </summary>
        [ExcludeFromCodeCoverage]
        [Sonar.IgnoreCodeSmell(1006, false)]
        private class DiscoveringNicManager : DisposableBase
        {
            /// <summary>
            /// A <see cref="NICDetails"/> representing the all interfaces
            /// </summary>
            private readonly NICDetails m_anyNic;

            /// <summary>
            /// A <see cref="ThreadSafeDictionary{TKey,TValue}"/> containing all discovering nics
            /// Key: <see cref="NICDetails"/>
            /// Value: <see cref="UdpClient"/>
            /// </summary>
            private readonly ThreadSafeDictionary<NICDetails, UdpClient> m_discoveringNics;

            /// <summary>
            /// A <see cref="ThreadSafeList{T}"/> containing all <see cref="NICDetails"/>s
            /// that could not start
            /// </summary>
            private readonly ThreadSafeList<NICDetails> m_pendingStartNics;

            /// <summary>
            /// Gets a <see cref="IThreadSafeReadOnlyDictionary{TKey,TValue}"/> containing all discovering nics
            /// Key: <see cref="NICDetails"/>
            /// Value: <see cref="UdpClient"/>
            /// </summary>
            public IThreadSafeReadOnlyDictionary<NICDetails, UdpClient> DiscoveringNics { get { return new ThreadSafeReadOnlyDictionary<NICDetails, UdpClient>(m_discoveringNics); } }

            /// <summary>
            /// Creates a new <see cref="DiscoveringNicManager"/>
            /// </summary>
            public DiscoveringNicManager()
            {
                m_pendingStartNics = new ThreadSafeList<NICDetails>();
                m_discoveringNics = new ThreadSafeDictionary<NICDetails, UdpClient>();
                m_anyNic = new NICDetails(ANY_NIC_ID, "Any Interface", "The any interface used by Unix systems", "0.0.0.0", NICState.Online, NICType.Ethernet, ANY_NIC_ID);
                LogManager.WriteTrace($"{nameof(DiscoveringNicManager)}: Started");
                NetworkInterfaceManager.NicDetails.CollectionChanged += NicDetails_CollectionChanged;
                refreshDiscoveringNics();
            }

            /// <summary>
            /// Nic_s the property changed.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
            [Sonar.IgnoreCodeSmell(4651, false)]
            private void Nic_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only status changes matter; an online interface starts receiving, any other
                // state stops it.
                if( e.PropertyName != nameof(NICDetails.Status) ) return;
                var nic = (NICDetails)sender;
                if( nic.Status == NICState.Online )
                {
                    if( !startDiscoveryOnNic(nic) )
                    {
                        m_pendingStartNics.Add(nic);
                        // A failed bind is retried after 1000 ms, then every DISCOVERY_INTERVAL
                        // while any interface stays pending.
                        Task.Factory.StartNewCollective(tryStartFaultedNics, 1000);
                    }
                }
                else
                {
                    m_pendingStartNics.Remove(nic);
                    stopDiscoveryOnNic(nic);
                }
            }

            /// <summary>
            /// Handles the CollectionChanged event of the NicDetails control for <see cref="NetworkInterfaceManager"/>.
            /// </summary>
            /// <param name="sender">The source of the event.</param>
            /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
            ///<exception cref="ArgumentOutOfRangeException"></exception>
            [Sonar.IgnoreCodeSmell(4651, false)]
            private void NicDetails_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                switch( e.Action )
                {
                    case NotifyCollectionChangedAction.Add:
                        if( e.NewItems == null ) goto case NotifyCollectionChangedAction.Move;
                        foreach( var item in e.NewItems.OfType<NICDetails>() )
                        {
                            addNicToDiscovery(item);
                        }
                        goto case NotifyCollectionChangedAction.Move;
                    case NotifyCollectionChangedAction.Remove:
                        if( e.OldItems == null ) goto case NotifyCollectionChangedAction.Move;
                        foreach( var item in e.OldItems.OfType<NICDetails>() )
                        {
                            removeNicFromDiscovery(item);
                        }
                        goto case NotifyCollectionChangedAction.Move;
                    case NotifyCollectionChangedAction.Replace:
                        if( e.NewItems != null )
                        {
                            foreach( var item in e.NewItems.OfType<NICDetails>() )
                            {
                                addNicToDiscovery(item);
                            }
                        }
                        if( e.OldItems == null ) goto case NotifyCollectionChangedAction.Move;
                        foreach( var item in e.OldItems.OfType<NICDetails>() )
                        {
                            removeNicFromDiscovery(item);
                        }
                        goto case NotifyCollectionChangedAction.Move;
                    case NotifyCollectionChangedAction.Reset:
                        refreshDiscoveringNics();
                        break;
                    case NotifyCollectionChangedAction.Move:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            /// <summary>
            /// Adds a <see cref="NICDetails"/> to discovery
            /// </summary>
            private void addNicToDiscovery(NICDetails nic)
            {
                // Only Ethernet interfaces with a parsable address and a MAC take part, since the
                // MAC is the source field of every request.
                if( nic.Type != NICType.Ethernet || !IPAddress.TryParse(nic.Address, out var _) || String.IsNullOrEmpty(nic.PhysicalAddress) )
                {
                    return;
                }
                // A null client marks the interface as known but not yet receiving; an interface
                // already present is not subscribed twice.
                if( !m_discoveringNics.AddIfNotExist(nic, null) ) return;
                nic.PropertyChanged += Nic_PropertyChanged;
                if( nic.Status == NICState.Online )
                {
                    if( !startDiscoveryOnNic(nic) )
                    {
                        m_pendingStartNics.Add(nic);
                        Task.Factory.StartNewCollective(tryStartFaultedNics, 1000);
                    }
                }
                LogManager.WriteTrace($"{nameof(DiscoveringNicManager)}: Nic {{0}} added", nic.Address);
            }

            /// <summary>
            /// Refreshes the discovering nics
            /// </summary>
            [Sonar.IgnoreCodeSmell( 4651, false )]
            private void refreshDiscoveringNics()
            {
                LogManager.WriteTrace($"{nameof(DiscoveringNicManager)}: Refreshing nics");
                // The whole refresh runs under the write lock so interfaces cannot be added or
                // removed by events halfway through the comparison.
                using( var token = m_discoveringNics.Lock.CreateWriteToken() )
                {
                    token.Acquire();
                    var nicsToRemove = m_discoveringNics.Keys.ToList();
                    IEnumerable<NICDetails> items = NetworkInterfaceManager.NicDetails;
                    if( !OperatingSystem.IsWindows() )
                    {
                        items = items.Append(m_anyNic);
                    }
                    foreach( var nic in items )
                    {
                        if( nicsToRemove.Contains(nic) )
                        {
                            nicsToRemove.Remove(nic);
                        }
                        else
                        {
                            addNicToDiscovery(nic);
                        }
                    }
                    foreach( var nic in nicsToRemove )
                    {
                        removeNicFromDiscovery(nic);
                    }
                }
            }

            /// <summary>
            /// Removes a <see cref="NICDetails"/> from discovery
            /// </summary>
            private void removeNicFromDiscovery(NICDetails nic)
            {
                m_pendingStartNics.Remove(nic);
                nic.PropertyChanged -= Nic_PropertyChanged;
                stopDiscoveryOnNic(nic);
                m_discoveringNics.Remove(nic);
                LogManager.WriteTrace($"{nameof(DiscoveringNicManager)}: Nic {{0}} removed", nic.Address);
            }

            /// <summary>
            /// Starts discovery on given <see cref="NICDetails"/>
            /// </summary>
            private bool startDiscoveryOnNic(NICDetails nic)
            {
                using( var token = m_discoveringNics.Lock.CreateWriteToken() )
                {
                    token.Acquire();
                    var ep = new IPEndPoint(IPAddress.Parse(nic.Address), DISCOVERY_PORT);
                    var client = new UdpClient { EnableBroadcast = true };
                    if( m_discoveringNics.TryGetValue(nic, out var discoveringClient) )
                    {
                        // An existing client for this interface is disposed before rebinding,
                        // since both would use the same port.
                        discoveringClient?.Dispose();
                    }
                    // Binding can fail while another process holds the port; the interface is then
                    // put on the pending list by the caller.
                    client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);
                    try
                    {
                        client.Client.Bind(ep);
                    }
                    catch( Exception ex )
                    {
                        ex.LogAsWarning($"A bind to local UDP Port {DISCOVERY_PORT} (4221 Discovery) is failed with error: ");
                        return false;
                    }
                    m_discoveringNics[nic] = client;
                    client.BeginReceive(Instance.DiscoveryReceived, new object[] { client, nic });
                }
                LogManager.WriteTrace($"{nameof(DiscoveringNicManager)}: Nic {{0}} started", nic.Address);
                return true;
            }

            /// <summary>
            /// Stops discovery on given <see cref="NICDetails"/>
            /// </summary>
            private void stopDiscoveryOnNic(NICDetails nic)
            {
                using( var token = m_discoveringNics.Lock.CreateWriteToken() )
                {
                    token.Acquire();
                    // A null client means the interface was never started, so there is nothing to
                    // dispose and devices are left as they are.
                    if( !m_discoveringNics.TryGetValue(nic, out var client) || client == null ) return;
                    m_discoveringNics[nic] = null;
                    client.Dispose();
                    // Devices lose this interface from their discovered set so ChangeIp will not
                    // pick a closed socket.
                    Instance.nicStopped(nic);
                }
                LogManager.WriteTrace($"{nameof(DiscoveringNicManager)}: Nic {{0}} stopped", nic.Address);
            }

            /// <summary>
            /// Tries to start faulted nics
            /// </summary>
            private void tryStartFaultedNics()
            {
                foreach( var nic in m_pendingStartNics.ToList() )
                {
                    if( startDiscoveryOnNic(nic) )
                    {
                        m_pendingStartNics.Remove(nic);
                    }
                }
                if( m_pendingStartNics.Count > 0 )
                {
                    Task.Factory.StartNewCollective(tryStartFaultedNics, DISCOVERY_INTERVAL);
                }
            }

            /// <inheritdoc />
            protected override void DisposeManagedResources()
            {
                // Unsubscribed first so no collection event re-adds an interface while the rest
                // are being removed.
                NetworkInterfaceManager.NicDetails.CollectionChanged -= NicDetails_CollectionChanged;
                foreach( var nic in m_discoveringNics.Keys.ToList() )
                {
                    removeNicFromDiscovery(nic);
                }
                LogManager.WriteTrace($"{nameof(DiscoveringNicManager)}: Stopped");
                base.DisposeManagedResources();
            }
        }

        #endregion internal classes

        #region constants
        /// <summary>
        /// Constant string containing BroadcastMacAddress
        /// </summary>
        public const string BROADCAST_MAC_ADDRESS = "00:00:00:00:00:00";

        /// <summary>
        /// A const string containing the discovery request command identifier
        /// </summary>
        public const string DISCOVERY_REQ_COMMANDID = "DISCOVERYREQ";

        /// <summary>
        /// A const string containing the discovery change request command identifier
        /// </summary>
        public const string CHANGE_IP_REQ_COMMAND_ID = "CHANGEIPREQ";

        /// <summary>
        /// A const string containing the empty system id
        /// </summary>
        public const string DISCOVERY_REQ_EMPTY_SYS_ID = "0";

        /// <summary>
        /// A constant string containing the discovery response command identifier
        /// </summary>
        public const string DISCOVERY_RESP_COMMANDID = "DISCOVERYRESP";

        /// <summary>
        /// A constant string containing the armonia discovery tag for background discovery requests
        /// </summary>
        public const string ARMONIA_BACKGROUND_DISCOVERY_TAG = "Armo123";

        /// <summary>
        /// A constant int containing the offset where the key value fields start
        /// <para/>
        /// Static part is: 
        /// <list type="bullet">
        /// <item> MacAddress           </item>
        /// <item> DestinationMacAddress</item>
        /// <item> CommandId            </item>
        /// <item> SystemId             </item>
        /// <item> DeviceType           </item>
        /// <item> Name                 </item>
        /// <item> Group                </item>
        /// <item> Production           </item>
        /// <item> HardwareSlot         </item>
        /// <item> SerialNumber         </item>
        /// <item> ServerPort           </item>
        /// <item> WebSocketPort        </item>
        /// </list>
        /// </summary>
        public const int KEY_VALUE_FIELDS_START = 12;

        /// <summary>
        /// A constant integer containing the discovery in milliseconds
        /// </summary>
        public const int DISCOVERY_INTERVAL = 5000;

        /// <summary>
        /// A constant integer containing the discovered timeout in milliseconds
        /// </summary>
        public const int DISCOVERED_TIMEOUT = 15000;   // must be 3 loops

        /// <summary>
        /// Gets a constant int containing the discovery port
        /// </summary>
        public const int DISCOVERY_PORT = 12345;

        /// <summary>
        /// Represents any NIC
        /// </summary>
        public const string ANY_NIC_ID = "ANY";

        #endregion constants

        #region members

        /// <summary>
        /// The single of <see cref="InstSysDiscoveryManager"/>
        /// </summary>
        private static InstSysDiscoveryManager m_instance;

        /// <summary>
        /// A <see cref="Lazy{T}"/> containing a <see cref="CommunicationManager"/>
        /// </summary>
        private static readonly Lazy<CommunicationManager> m_communicationManager = new Lazy<CommunicationManager>(PIoC.Get<CommunicationManager>, LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Gets the <see cref="CommunicationManager"/>
        /// </summary>
        private static CommunicationManager CommunicationManager => m_communicationManager.Value;

        /// <summary>
        /// The devices (searched)
        /// Key: Unique Id
        /// Value: <see cref="InstSysRemoteDevice"/>
        /// </summary>
        private readonly ThreadSafeDictionary<string, InstSysRemoteDevice> m_devices;

        /// <summary>
        /// The discovery timer
        /// </summary>
        private readonly Timer m_discoveryTimer;

        /// <summary>
        /// A <see cref="AutoResetEvent"/> used to signal new received messages
        /// </summary>
        private readonly AutoResetEvent m_receivedMessageEvent;

        /// <summary>
        /// Flag to stop the worker thread for <see cref="m_receivedMessageQueue"/>
        /// </summary>
        private volatile bool m_discoveryRunning;

        /// <summary>
        /// Handles discovered nics
        /// </summary>
        private DiscoveringNicManager m_discoveringNicManager;

        /// <summary>
        /// A <see cref="ThreadSafeQueue{T}"/> holding all received message plus information
        /// </summary>
        private readonly ThreadSafeQueue<(byte[] bytes, IPEndPoint endPoint, NICDetails nic)> m_receivedMessageQueue;

        /// <summary>
        /// A <see cref="Lazy{T}"/> holding the <see cref="IEntitySystemProvider"/>
        /// </summary>
        private static readonly Lazy<IEntitySystemProvider> m_entitySystemProvider = new Lazy<IEntitySystemProvider>(PIoC.Get<IEntitySystemProvider>, LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Gets the <see cref="IEntitySystemProvider"/>
        /// </summary>
        private static IEntitySystemProvider EntitySystemProvider => m_entitySystemProvider.Value;

        #endregion members

        #region events

        /// <summary>
        /// Event raised on discovery ticks
        /// </summary>
        public event EventHandler DiscoveryTick;

        /// <summary>
        /// Event raised when a remote device was added
        /// </summary>
        public event EventHandler<EventArgsWrapper<InstSysRemoteDevice>> RemoteDeviceAdded;

        /// <summary>
        /// Event raised when a remote device was removed
        /// </summary>
        public event EventHandler<EventArgsWrapper<InstSysRemoteDevice>> RemoteDeviceRemoved;

        #endregion events

        #region properties

        /// <summary>
        /// Gets a collection of all discovered devices
        /// </summary>
        public IThreadSafeReadOnlyCollection<InstSysRemoteDevice> DiscoveredDevices { get { return m_devices.Values; } }

        /// <summary>
        /// Gets the current singleton instance of the <see cref="InstSysDiscoveryManager"/>
        /// </summary>
        public static InstSysDiscoveryManager Instance { get { return m_instance ?? (m_instance = new InstSysDiscoveryManager()); } }

        /// <summary>
        /// Gets the local host server device
        /// </summary>
        public InstSysRemoteDevice LocalHostServer { get { return m_localhostServer; } }

        /// <summary>
        /// Holds the LocalHost device
        /// </summary>
        private readonly LocalHostServerDevice m_localhostServer = new LocalHostServerDevice();

        #endregion properties

        #region constructor

        /// <summary>
        /// Creates a new <see cref="InstSysDiscoveryManager"/>
        /// Singleton
        /// </summary>
        private InstSysDiscoveryManager()
        {
            m_devices = new ThreadSafeDictionary<string, InstSysRemoteDevice>();
            m_discoveryTimer = new Timer(DiscoveryTimerTick);
            m_receivedMessageQueue = new ThreadSafeQueue<(byte[], IPEndPoint, NICDetails)>();
            m_receivedMessageEvent = new AutoResetEvent(false);
        }

        #endregion constructor

        #region private methods

        /// <summary>
        /// Starts the background task to collect discovery requests.
        /// </summary>
        [Sonar.IgnoreCodeSmell( 4651, false )]
        private void DiscoveryReceived(IAsyncResult ar)
        {
            UdpClient udpClient;
            NICDetails nic;
            try
            {
                var args = (object[])ar.AsyncState;
                udpClient = (UdpClient)args[0];
                nic = (NICDetails)args[1];
                IPEndPoint ep = null;
                // EndReceive throws once the client is disposed by stopDiscoveryOnNic; the outer
                // catch logs it and no further receive is started on that client.
                byte[] bytes = udpClient.EndReceive(ar, ref ep);
                // Parsing is deferred to the worker thread through the queue so this callback only
                // copies the bytes and re-arms the receive as quickly as possible.
                m_receivedMessageQueue.Enqueue((bytes, ep, nic));
                m_receivedMessageEvent.Set();
                try
                {
                    // The recursion count is carried as a third element of the state array; the
                    // first call comes from startDiscoveryOnNic with only two elements, so it
                    // starts at 0.
                    var recursionsCount = args.Length > 2 ? (int)args[2] : 0;
                    // BeginReceive can complete synchronously and call this method again on the
                    // same stack; after 100 chained receives the next one is started from a fresh
                    // task so the stack is unwound and the count reset to 0.
                    if( recursionsCount > 100 )
                    {
                        recursionsCount = 0;
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                udpClient.BeginReceive(DiscoveryReceived, new object[] {udpClient, nic, 0});
                            }
                            catch( Exception ex )
                            {
                                LogManager.WriteWarning(ex.GetLogMessage("Could not start receive data from 4221 discovery"));
                            }
                        });
                    }
                    else
                    {
                        udpClient.BeginReceive(DiscoveryReceived, new object[] {udpClient, nic, ++recursionsCount});
                    }
                }
                catch( Exception ex )
                {
                    LogManager.WriteWarning(ex.GetLogMessage("Could not start receive data from 4221 discovery"));
                }
            }
            catch( SocketException ex ) when( ex.SocketErrorCode == SocketError.ConnectionReset )
            {
                LogManager.WriteWarning(ex.GetLogMessage("Could not receive data from 4221 discovery"));
                try
                {
                    var args = (object[])ar.AsyncState;
                    ((UdpClient)args[0]).BeginReceive(DiscoveryReceived, new object[] {args[0], args[1], 0});
                }
                catch( Exception ex2 )
                {
                    LogManager.WriteWarning(ex2.GetLogMessage("Could not start receive data from 4221 discovery"));
                }
            }
            catch( Exception ex )
            {
                LogManager.WriteWarning(ex.GetLogMessage("Could not receive data from 4221 discovery"));
            }
        }

        /// <summary>
        /// Handles received bytes on given <see cref="NICDetails"/>
        /// </summary>
        /// <param name="bytes">The bytes received</param>
        /// <param name="endPoint">The <see cref="IPEndPoint"/> of the incoming request</param>
        /// <param name="nic">The receiving <see cref="NICDetails"/></param>
        [Sonar.IgnoreCodeSmell( 4651, false )]
        private void handleReceivedBytes(byte[] bytes, IPEndPoint endPoint, NICDetails nic)
        {
            try
            {
                // convert bytes to ascii and split to lines
                var tokens = Encoding.ASCII.GetString(bytes).Split('\0')[0].Split('\n');
                // Fewer than 3 fields cannot hold the command id; indexes 3 to 9 are read without
                // a length check, so a shorter reply throws and is logged by the catch below.
                if( tokens.Length < 3 ) return;

                // first 2 fields are mac addresses
                if( tokens[2] != DISCOVERY_RESP_COMMANDID ) return;
                            
                var macAddress = tokens[0].ToLower();
                var destinationMac = tokens[1].ToLower();

                // check if request is for broadcast or targeted
                if( destinationMac == BROADCAST_MAC_ADDRESS )
                {
                    // Replies received on the Unix any-interface socket are mapped to the first
                    // online interface whose subnet reaches the sender; with none, the reply is
                    // dropped.
                    if( nic.ID == ANY_NIC_ID )
                    {
                        var newNic = NetworkInterfaceManager.NicDetails.FirstOrDefault(x=>x.Status == NICState.Online && x.IsIPReachable(endPoint.Address));
                        if( newNic == null ) return;
                        nic = newNic;
                    }
                }
                else
                {
                    // if request is targeted to other mac ignore
                    var targetedNic = NetworkInterfaceManager.NicDetails.FirstOrDefault(x => x.Status == NICState.Online && x.PhysicalAddress.Equals(destinationMac, StringComparison.OrdinalIgnoreCase));
                    if( targetedNic == null ) return;
                    if( nic.ID == ANY_NIC_ID )
                    {
                        nic = targetedNic;
                    }
                }

                // An empty system id means the device has no server assigned; any other value must
                // parse as a Guid or the whole reply is dropped by the catch.
                var serverId = String.IsNullOrEmpty(tokens[3]) ? Guid.Empty : Guid.Parse(tokens[3]);
                var deviceType = (DeviceType)int.Parse(tokens[4]);
                var name = tokens[5];
                var group = tokens[6];
                var production = tokens[7];
                var hardwareSlot = tokens[8];
                var serialNumber = tokens[9];

                // Devices that report no group get a fixed group by type so that BuildUniqueId
                // still yields a stable key.
                if( String.IsNullOrEmpty(group) )
                {
                    if( deviceType.HasFlag(DeviceType.WallMount) )
                    {
                        group = "NORLETOR_TOUCHPANEL";
                    }
                    else if( deviceType.HasFlag(DeviceType.Server) )
                    {
                        group = "NORLETOR_STANDALONE";
                    }
                }

                uint serverPort;
                uint webSocketPort;
                // Replies with fewer than 11 fields, or an unparsable port, fall back to 8080 for
                // servers and 80 otherwise.
                if( tokens.Length <= 10 || !uint.TryParse(tokens[10], out serverPort) )
                {
                    serverPort = (uint)(deviceType.HasFlag(DeviceType.Server) ? 8080 : 80);
                }
                // Likewise the web socket port falls back to 8081 for servers and 0 for other
                // devices.
                if( tokens.Length <= 11 || !uint.TryParse(tokens[11], out webSocketPort) )
                {
                    webSocketPort = (uint)(deviceType.HasFlag(DeviceType.Server) ? 8081 : 0);
                }

                bool isServing = true;
                // Fields from index 12 on are KEY=VALUE pairs; only IS_SERVING is read, and a
                // missing or unparsable value leaves the device serving. A pair without '=' makes
                // keyValue[1] throw if its key is IS_SERVING.
                for( var i = KEY_VALUE_FIELDS_START; i < tokens.Length; i++ )
                {
                    var keyValue = tokens[i].Split('=');
                    if( keyValue[0] == "IS_SERVING" )
                    {
                        if( uint.TryParse(keyValue[1], out var isServingVal) )
                        {
                            isServing = isServingVal != 0;
                        }
                    }
                }

                // The server port is part of the key, so the same device answering with two
                // different ports is tracked as two devices.
                var uniqueId = $"{InstSysRemoteDevice.BuildUniqueId(group, serialNumber, name, production)}_{ serverPort }";

                // check if device is already in list
                if( m_devices.TryGetValue(uniqueId, out var device) )
                {
                    // update information
                    device.UpdateInfos(new CommunicationAddress(endPoint.Address), serverId, deviceType, name, group, production, hardwareSlot, serialNumber, true, serverPort, webSocketPort, nic, isServing);
                }
                // not already in list
                else
                {
                    using( var token = m_devices.Lock.CreateWriteToken() )
                    {
                        token.Acquire();
                        // Checked again under the write lock because another reply could have
                        // added the same id after the unlocked lookup; the duplicate is then
                        // ignored.
                        if( m_devices.TryGetValue(uniqueId, out device) )
                        {
                            return;
                        }
                        // add a new one
                        device = new InstSysRemoteDevice(new CommunicationAddress(endPoint.Address), serverId, deviceType, name, group, production, hardwareSlot, serialNumber, macAddress, true, serverPort, webSocketPort, nic, isServing);
                        m_devices.Add(uniqueId, device);
                    }

                    // Configured entities store the link id with '|' where the unique id uses '_',
                    // so the separator is swapped before matching.
                    var linkId = device.UniqueId.Replace('_', '|');
                    var remoteable = EntitySystemProvider.EntitySystem.Entities
                        .OfType<IRequireInstSysRemoteMatching>()
                        .FirstOrDefault(x => x.LinkId == linkId);
                    // Linking and the added event happen outside the lock so handlers cannot block
                    // other receives from updating m_devices.
                    remoteable?.AssignInstSysRemoteEntity(device);

                    // raise event
                    RemoteDeviceAdded?.Invoke(this, new EventArgsWrapper<InstSysRemoteDevice>(device));
                }
            }
            catch( Exception ex )
            {
                ex.LogAsWarning("Could not handle received data from 4221 discovery");
            }
        }

        /// <summary>
        /// Handles stopped nics
        /// </summary>
        private void nicStopped(NICDetails nic)
        {
            foreach( var device in m_devices.Values )
            {
                device.RemoveDiscoveredOnNic(nic);
            }
        }

        private void receivedMessagesWorker()
        {
            do
            {
                while( m_receivedMessageQueue.TryDequeue( out var rec ) )
                {
                    handleReceivedBytes(rec.bytes, rec.endPoint, rec.nic);
                }
                // The queue is drained before waiting so messages enqueued before the event was
                // set are not missed; StopDiscovery sets the event so the loop can see
                // m_discoveryRunning is false and exit.
                m_receivedMessageEvent.WaitOne();
            } while( m_discoveryRunning );
        }

        #endregion private methods

        #region private slots (event handler)

        /// <summary>
        /// Marks devices that were not discovered within the last <see cref="DISCOVERED_TIMEOUT"/>
        /// milliseconds as disconnected and sends discovery requests on all discovering nics.
        /// </summary>
        /// <param name="state">Teh sender object</param>
        [Sonar.IgnoreCodeSmell( 4651, false )]
        protected void DiscoveryTimerTick(object state)
        {
            var now = DateTime.Now;

            // Check for timed out devices
            foreach( var item in m_devices.Values )
            {
                // DISCOVERED_TIMEOUT spans three DISCOVERY_INTERVAL ticks (3 × 5000 ms), so a
                // device is marked disconnected only after missing about three request rounds.
                if( ( now - item.LastDiscovered ).TotalMilliseconds > DISCOVERED_TIMEOUT )
                {
                    item.OnDisconnected();
                }
            }
            DiscoveryTick?.Invoke(this, EventArgs.Empty);
            if( m_localhostServer.IsConnected )
            {
                m_localhostServer.UpdateProjectIdAsync();
            }

            // sending discovery requests
            var discoveringNics = m_discoveringNicManager?.DiscoveringNics.ToListSafe();
            if( discoveringNics == null ) return;

            var destEndpoints = CommunicationManager.KnownAddresses.Select(x => new IPEndPoint(x, DISCOVERY_PORT)).ToList();
            
            foreach( var (nic, client) in discoveringNics )
            {
                // The any-interface socket only receives; requests go out through the
                // per-interface sockets so each carries its own source MAC.
                if( client == null || nic.ID == ANY_NIC_ID ) continue;
                var endpoint = new IPEndPoint(OperatingSystem.IsWindows() ? IPAddress.Broadcast : IPAddress.Parse(nic.Address).GetSubnetBroadcast(nic.NetMask), DISCOVERY_PORT);
                byte[] discoveryBytes;
                try
                {
                    var discoveryPayload = $"{nic.PhysicalAddress.ToLower()}\n{BROADCAST_MAC_ADDRESS}\n{DISCOVERY_REQ_COMMANDID}\n{DISCOVERY_REQ_EMPTY_SYS_ID}\nTAG={ARMONIA_BACKGROUND_DISCOVERY_TAG}\0";
                    discoveryBytes = Encoding.ASCII.GetBytes(discoveryPayload);
                }
                catch( Exception ex )
                {
                    LogManager.WriteWarning(ex.GetLogMessage("Could not get bytes of 4221 discovery"));
                    continue;
                }
                try
                {
                    client.Send(discoveryBytes, discoveryBytes.Length, endpoint);
                }
                catch( Exception ex )
                {
                    LogManager.WriteWarning(ex.GetLogMessage($"Could not send 4221 discovery broadcast to {endpoint}"));
                }
                // Known addresses from the CommunicationManager are also sent a unicast request,
                // reaching devices that a broadcast would not.
                foreach( var destEndpoint in destEndpoints )
                {
                    try
                    {
                        client.Send(discoveryBytes, discoveryBytes.Length, destEndpoint);
                    }
                    catch(Exception ex)
                    {
                        LogManager.WriteWarning(ex.GetLogMessage($"Could not send 4221 discovery to {destEndpoint}"));
                    }
                }
            }
        }

        #endregion private slots (event handler)

        #region public methods
        /// <summary>
        /// Changes the IP settings of a device.
        /// </summary>
        /// <param name="device">The device</param>
        /// <param name="mode">The mode: static or dhcp</param>
        /// <param name="ip">static ip</param>
        /// <param name="subnet">static subnet</param>
        /// <param name="gateway">static gateway</param>
        public void ChangeIp(InstSysRemoteDevice device, NetworkRouting mode, IPAddress ip = null, IPAddress subnet = null, IPAddress gateway = null)
        {
            if( device == null ) return;
            if( mode == NetworkRouting.Static)
            {
                if( ip == null || subnet == null) return;
            }

            // The request goes out on the first interface on which the device was seen; a device
            // seen on no active interface gets nothing sent.
            var discoveringNics = m_discoveringNicManager?.DiscoveringNics.WhereSafe(x=>device.DiscoveredOnNics.Contains(x.Key)).ToListSafe();
            if( discoveringNics == null || discoveringNics.Count == 0) return;
            var (nic, client) = discoveringNics[0];
            // In DHCP mode the address fields are cleared so the payload carries empty lines for
            // ip, subnet and gateway.
            if( mode == NetworkRouting.Dhcp )
            {
                ip = null;
                subnet = null;
                gateway = null;
            }
            byte[] discoveryBytes;
            try
            {
                var discoveryPayload = $"{nic.PhysicalAddress.ToLower()}\n{device.MacAddress}\n{CHANGE_IP_REQ_COMMAND_ID}\n{ip}\n{subnet}\n{gateway}\0";
                discoveryBytes = Encoding.ASCII.GetBytes(discoveryPayload);
            }
            catch( Exception ex )
            {
                LogManager.WriteWarning(ex.GetLogMessage("Could not get bytes of 4221 discovery"));
                return;
            }
            // Always the subnet broadcast, on every platform, since the device may not yet be
            // reachable at a unicast address; the destination MAC in the payload selects the
            // device.
            var endpoint = new IPEndPoint(IPAddress.Parse(nic.Address).GetSubnetBroadcast(nic.NetMask), DISCOVERY_PORT);
            try
            {
                client.Send(discoveryBytes, discoveryBytes.Length, endpoint);
            }
            catch( Exception ex )
            {
                LogManager.WriteWarning(ex.GetLogMessage($"Could not send 4221 discovery to {endpoint}"));
            }
        }

        /// <summary>
        /// Clears the current list of discovered devices and raises the associated remove events.
        /// </summary>
        public void ClearDiscoveredDevices()
        {
            List<InstSysRemoteDevice> removedDevices;
            using (var token = m_devices.Lock.CreateWriteToken() )
            {
                token.Acquire();
                removedDevices = m_devices.Values.ToList();
                // Returning here leaves entities linked and raises no events when nothing was
                // discovered.
                if( removedDevices.Count == 0 ) return;
                m_devices.Clear();
            }

            // All linked entities are unassigned, not only those of removed devices, because every
            // device has just been removed.
            var remoteWrappers = EntitySystemProvider.EntitySystem.Entities
                .OfType<IRequireInstSysRemoteMatching>()
                .ToList();
            foreach(var remote in remoteWrappers )
            {
                remote.UnassignInstSysRemoteEntity();
            }

            var handler = RemoteDeviceRemoved;
            if( handler != null)
            {
                foreach(var device in removedDevices )
                {
                    handler(this, new EventArgsWrapper<InstSysRemoteDevice>(device));
                }
            }
        }

        /// <summary>
        /// Disables the local host server.
        /// </summary>
        public void DisableLocalHostServer()
        {
            m_localhostServer.OnDisconnected();
        }

        /// <summary>
        /// Enables the local host server.
        /// </summary>
        public void EnableLocalHostServer()
        {
            m_localhostServer.OnConnected();
        }

        /// <summary>
        /// Forces discovery to be executed now.
        /// </summary>
        public void ForceDiscovery()
        {
            m_discoveryTimer.Change(0, DISCOVERY_INTERVAL);
        }

        /// <summary>
        /// Returns an enumeration of all devices, including localhost
        /// </summary>
        public IEnumerable<InstSysRemoteDevice> GetAllDevices()
        {
            yield return m_localhostServer;
            foreach (var device in m_devices.Values.Where(x => x.IsConnected && x.IsReachable))
            {
                yield return device;
            }
        }

        /// <summary>
        /// Returns an enumeration of all servers, including localhost
        /// </summary>
        public IEnumerable<InstSysRemoteDevice> GetAllServers()
        {
            yield return m_localhostServer;
            foreach( var device in m_devices.Values.Where(x=>x.Type.HasFlag(DeviceType.Server) && x.IsConnected && x.IsReachable) )
            {
                yield return device;
            }
        }

        /// <summary>
        /// starts the discovery mechanism (thread).
        /// </summary>
        [Sonar.IgnoreCodeSmell( 4651, false )]
        public void StartDiscovery()
        {
            // Repeated starts are ignored so only one worker thread runs at a time.
            if( m_discoveryRunning ) return;
            m_discoveryRunning = true;
            // Disposing a leftover manager first prevents two sockets contending for the discovery
            // port.
            m_discoveringNicManager?.Dispose();
            m_discoveringNicManager = new DiscoveringNicManager();
            m_discoveryTimer.Change(0, DISCOVERY_INTERVAL);
            var workerTask = new Thread(receivedMessagesWorker)
            {
                Name = $"{GetType().Name}.receivedMessagesWorker"
            };
            workerTask.Start();
        }

        /// <summary>
        /// Stops the discovery mechanism (thread).
        /// </summary>
        public void StopDiscovery()
        {
            // The timer is stopped first so no tick sends requests while the sockets are being
            // disposed.
            m_discoveryTimer.Change(-1, -1);
            ClearDiscoveredDevices();
            m_discoveringNicManager?.Dispose();
            m_discoveringNicManager = null;
            m_discoveryRunning = false;
            // Wakes the worker so it sees m_discoveryRunning is false and leaves its loop.
            m_receivedMessageEvent.Set();
            m_receivedMessageQueue.Clear();
        }

        #endregion public methods
    }
}
