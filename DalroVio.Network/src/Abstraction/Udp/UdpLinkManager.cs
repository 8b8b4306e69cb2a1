using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Network.Extensions;
using DalroVio.Network.Messages;

namespace DalroVio.Network.Abstraction.Udp
{
    /// <summary>
    /// UDP on one local address: every device that sends to the local end point gets a link of its
    /// own; discovery goes out as a broadcast to the remote port. Links share sockets (buckets) of
    /// at most maxBucketSize links each.
    /// </summary>
    public class UdpLinkManager : LinkManager, IEthernetLinkManager
    {
        private sealed class DeviceLink : UdpLink
        {
            public DeviceLink(IPEndPoint endPoint, UdpLinkManager manager, string id)
                : base(endPoint, manager, id)
            {
            }
        }

        private readonly object m_syncRoot = new object();
        private readonly Dictionary<IPEndPoint, UdpLink> m_links = new Dictionary<IPEndPoint, UdpLink>();
        private readonly List<UdpBucket> m_buckets = new List<UdpBucket>();
        private readonly int m_maxBucketSize;
        private readonly IPAvailablesManager m_subnet;
        private UdpLink m_broadcastLink;
        private volatile bool m_isRunning;

        public UdpLinkManager(IPEndPoint localEndPoint, int remotePort)
            : this(localEndPoint, remotePort, Int32.MaxValue, GetInterfaceMask(localEndPoint?.Address), GetInterfaceMac(localEndPoint?.Address))
        {
        }

        public UdpLinkManager(IPEndPoint localEndPoint, int remotePort, int maxBucketSize, IPAddress subnetMask, string interfaceMacAddress)
            : base(localEndPoint == null ? string.Empty : $"{localEndPoint.Address}:{localEndPoint.Port}")
        {
            if (maxBucketSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxBucketSize), "The value must be greater than zero");
            }

            LocalEndPoint = localEndPoint ?? throw new ArgumentNullException(nameof(localEndPoint));
            RemotePort = remotePort;
            SubnetMask = subnetMask;
            InterfaceMacAddress = interfaceMacAddress ?? string.Empty;
            m_maxBucketSize = maxBucketSize;

            // A mask that is not a valid subnet mask (or Any) leaves the subnet open.
            try
            {
                if (subnetMask != null && !subnetMask.Equals(IPAddress.Any) && localEndPoint.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    m_subnet = new IPAvailablesManager(localEndPoint.Address, subnetMask);
                }
            }
            catch (Exception)
            {
                m_subnet = null;
            }
        }

        /// <summary>
        /// The local end point; after start it holds the port the socket was bound to.
        /// </summary>
        public IPEndPoint LocalEndPoint { get; private set; }

        public int RemotePort { get; }

        public IPAddress SubnetMask { get; }

        public string InterfaceMacAddress { get; }

        public override bool IsRunning => m_isRunning;

        public override Link BroadcastLink => m_broadcastLink;

        public override LinkKind LinksKind => LinkKind.Dedicated;

        public override CommunicationMode LinksMode => CommunicationMode.FullDuplex;

        /// <summary>
        /// The links of the devices heard so far.
        /// </summary>
        public IReadOnlyList<UdpLink> Links
        {
            get
            {
                lock (m_syncRoot)
                {
                    return m_links.Values.ToList();
                }
            }
        }

        public bool IsIPReachable(IPAddress address)
        {
            if (address == null)
            {
                return false;
            }

            if (LocalEndPoint.Address.Equals(IPAddress.Any))
            {
                return true;
            }

            return m_subnet == null ? address.Equals(LocalEndPoint.Address) || IPAddress.IsLoopback(address) : m_subnet.IsIPReachable(address);
        }

        public void ForceHandleBytes(byte[] buffer, IPEndPoint endPoint)
        {
            HandleReceivedBytes(buffer, endPoint);
        }

        /// <summary>
        /// The link of the device at endPoint, made (and reported connected) the first time.
        /// </summary>
        public UdpLink GetLink(IPEndPoint endPoint)
        {
            if (endPoint == null || !m_isRunning)
            {
                return null;
            }

            UdpLink link;
            bool created = false;
            lock (m_syncRoot)
            {
                if (!m_links.TryGetValue(endPoint, out link))
                {
                    link = CreateLink(endPoint);
                    link.Bucket = GetBucketForNewLink();
                    link.Bucket?.IncreaseSize();
                    m_links.Add(endPoint, link);
                    created = true;
                }
            }

            if (created)
            {
                OnLinkConnected(link);
            }

            return link;
        }

        protected virtual UdpLink CreateLink(IPEndPoint endPoint)
        {
            return new DeviceLink(endPoint, this, $"{UniqueId}_{endPoint}");
        }

        protected virtual void HandleReceivedBytes(byte[] buffer, IPEndPoint endPoint)
        {
            // Our own broadcasts come back to us; they are not a device.
            if (endPoint.Port == LocalEndPoint.Port && IsLocalAddress(endPoint.Address))
            {
                return;
            }

            UdpLink link = GetLink(endPoint);
            if (link == null)
            {
                return;
            }

            link._OnReceived();
            OnReceived(link, buffer, 0, buffer.Length);
        }

        protected override bool OnSend(Link to, byte[] data, int offset, int count, TimeSpan timeout, OutgoingMessage message)
        {
            if (to is not UdpLink link)
            {
                return false;
            }

            UdpBucket bucket = link.Bucket;
            if (bucket == null)
            {
                lock (m_syncRoot)
                {
                    bucket = m_buckets.FirstOrDefault();
                }
            }

            if (bucket == null)
            {
                return false;
            }

            try
            {
                byte[] datagram = data;
                if (offset != 0 || count != data.Length)
                {
                    datagram = new byte[count];
                    Buffer.BlockCopy(data, offset, datagram, 0, count);
                }

                // A message with its own port goes to that port of the device.
                IPEndPoint endPoint = message is DalroVio.Override.IOverrideRemotePortMessage port ? new IPEndPoint(link.EndPoint.Address, port.RemotePort) : link.EndPoint;
                bucket.Client.Send(datagram, count, endPoint);
                link._OnSent();
                return true;
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
            {
                LogManager.WriteWarning($"Link manager {UniqueId}: send to {link.EndPoint} failed ({ex.Message})");
                return false;
            }
        }

        protected override bool OnStart()
        {
            if (m_isRunning)
            {
                return false;
            }

            UdpBucket bucket;
            try
            {
                bucket = new UdpBucket(LocalEndPoint, true);
            }
            catch (SocketException ex)
            {
                LogManager.WriteWarning($"Link manager {UniqueId}: can't bind {LocalEndPoint} ({ex.Message})");
                return false;
            }

            LocalEndPoint = (IPEndPoint)bucket.Client.Client.LocalEndPoint;
            lock (m_syncRoot)
            {
                m_buckets.Add(bucket);
                m_broadcastLink = CreateLink(new IPEndPoint(GetBroadcastAddress(), RemotePort));
                m_broadcastLink.Bucket = bucket;
                m_isRunning = true;
            }

            StartReceiving(bucket);
            return true;
        }

        protected override bool OnStop()
        {
            List<UdpLink> links;
            lock (m_syncRoot)
            {
                if (!m_isRunning)
                {
                    return false;
                }

                m_isRunning = false;
                links = m_links.Values.ToList();
                m_links.Clear();
                foreach (UdpBucket bucket in m_buckets)
                {
                    bucket.Dispose();
                }

                m_buckets.Clear();
                m_broadcastLink = null;
            }

            foreach (UdpLink link in links)
            {
                OnLinkDisconnected(link);
            }

            return true;
        }

        public override void ForceDisconnect(Link link)
        {
            if (link is UdpLink udpLink)
            {
                bool removed;
                lock (m_syncRoot)
                {
                    removed = m_links.TryGetValue(udpLink.EndPoint, out UdpLink known) && known == udpLink && m_links.Remove(udpLink.EndPoint);
                    if (removed)
                    {
                        udpLink.Bucket?.DecreaseSize();
                    }
                }

                if (removed)
                {
                    base.ForceDisconnect(link);
                }
            }
        }

        /// <summary>
        /// The first bucket with room, or a new one bound to the same local end point.
        /// </summary>
        private UdpBucket GetBucketForNewLink()
        {
            UdpBucket bucket = m_buckets.FirstOrDefault(b => b.Size.Value < m_maxBucketSize);
            if (bucket == null && m_buckets.Count > 0)
            {
                try
                {
                    bucket = new UdpBucket(LocalEndPoint, true);
                    m_buckets.Add(bucket);
                    StartReceiving(bucket);
                }
                catch (SocketException ex)
                {
                    LogManager.WriteWarning($"Link manager {UniqueId}: can't open another socket on {LocalEndPoint} ({ex.Message})");
                    bucket = m_buckets[m_buckets.Count - 1];
                }
            }

            return bucket;
        }

        private void StartReceiving(UdpBucket bucket)
        {
            Task.Run(async () =>
            {
                while (m_isRunning && !bucket.IsDisposedOrDisposing())
                {
                    UdpReceiveResult result;
                    try
                    {
                        result = await bucket.Client.ReceiveAsync().ConfigureAwait(false);
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                    catch (SocketException ex)
                    {
                        if (!m_isRunning || bucket.IsDisposedOrDisposing())
                        {
                            return;
                        }

                        LogManager.WriteNetworkTrace($"Link manager {UniqueId}: receive error {ex.SocketErrorCode}");
                        continue;
                    }

                    try
                    {
                        HandleReceivedBytes(result.Buffer, result.RemoteEndPoint);
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsWarning($"Link manager {UniqueId}: exception while handling bytes from {result.RemoteEndPoint}");
                    }
                }
            });
        }

        private IPAddress GetBroadcastAddress()
        {
            IPAddress local = LocalEndPoint.Address;
            if (SubnetMask == null || local.Equals(IPAddress.Any) || local.AddressFamily != AddressFamily.InterNetwork)
            {
                return IPAddress.Broadcast;
            }

            byte[] address = local.GetAddressBytes();
            byte[] mask = SubnetMask.GetAddressBytes();
            for (int i = 0; i < address.Length; i++)
            {
                address[i] = (byte)(address[i] | ~mask[i]);
            }

            return new IPAddress(address);
        }

        private bool IsLocalAddress(IPAddress address)
        {
            return address.Equals(LocalEndPoint.Address) || (LocalEndPoint.Address.Equals(IPAddress.Any) && IPAddress.IsLoopback(address));
        }

        private static UnicastIPAddressInformation FindInterfaceAddress(IPAddress address, out NetworkInterface owner)
        {
            owner = null;
            if (address == null)
            {
                return null;
            }

            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    foreach (UnicastIPAddressInformation info in nic.GetIPProperties().UnicastAddresses)
                    {
                        if (info.Address.Equals(address))
                        {
                            owner = nic;
                            return info;
                        }
                    }
                }
            }
            catch (NetworkInformationException)
            {
            }

            return null;
        }

        private static IPAddress GetInterfaceMask(IPAddress address)
        {
            return FindInterfaceAddress(address, out _)?.IPv4Mask;
        }

        private static string GetInterfaceMac(IPAddress address)
        {
            return FindInterfaceAddress(address, out NetworkInterface owner) == null ? string.Empty : owner.GetPhysicalAddress().ToString(":");
        }
    }
}
