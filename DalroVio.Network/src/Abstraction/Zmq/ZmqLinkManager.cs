using System.Net;
using DalroVio.Diagnostics.Logging;
using DalroVio.Network.Messages;

namespace DalroVio.Network.Abstraction.Zmq
{
    /// <summary>
    /// ZeroMQ links from one local address: each device gets a link with a command (request/reply)
    /// socket, its private event socket and, optionally, its public event socket. Commands go out on
    /// the command socket; replies and events come back as received bytes of the link.
    /// </summary>
    public class ZmqLinkManager : LinkManager
    {
        private readonly object m_syncRoot = new object();
        private readonly Dictionary<IPAddress, ZmqLink> m_links = new Dictionary<IPAddress, ZmqLink>();
        private volatile bool m_isRunning;
        private bool m_ignorePublicEventSocketData;

        public ZmqLinkManager(IPAddress localAddress)
            : base($"{localAddress}:ZMQ")
        {
            LocalAddress = localAddress ?? throw new ArgumentNullException(nameof(localAddress));
        }

        public IPAddress LocalAddress { get; }

        public override bool IsRunning => m_isRunning;

        /// <summary>
        /// ZeroMQ has no broadcast: devices are found through other link managers.
        /// </summary>
        public override Link BroadcastLink => null;

        public override LinkKind LinksKind => LinkKind.Dedicated;

        public override CommunicationMode LinksMode => CommunicationMode.HalfDuplex;

        /// <summary>
        /// When set, what the public event sockets of the links receive is dropped.
        /// </summary>
        public bool IgnorePublicEventSocketData
        {
            get => m_ignorePublicEventSocketData;
            set
            {
                m_ignorePublicEventSocketData = value;
                foreach (ZmqLink link in GetLinks())
                {
                    link.IgnorePublicEventSocketData = value;
                }
            }
        }

        public IReadOnlyList<ZmqLink> GetLinks()
        {
            lock (m_syncRoot)
            {
                return m_links.Values.ToList();
            }
        }

        /// <summary>
        /// The link of the device at address, made (and reported connected) the first time with its
        /// command and private event sockets; a public event port above zero adds the public event
        /// socket.
        /// </summary>
        public ZmqLink GetLink(IPAddress address, int commandPort, int privateEventPort, int publicEventPort)
        {
            if (!m_isRunning || address == null)
            {
                return null;
            }

            ZmqLink link;
            bool created = false;
            lock (m_syncRoot)
            {
                if (!m_links.TryGetValue(address, out link))
                {
                    link = new ZmqLink(new IPEndPoint(address, commandPort), this)
                    {
                        IgnorePublicEventSocketData = m_ignorePublicEventSocketData
                    };
                    m_links.Add(address, link);
                    created = true;
                }
            }

            link.ConfigurePrivateCommunicationSocket(commandPort, privateEventPort);
            if (publicEventPort > 0)
            {
                link.ConfigurePublicEventSocket(publicEventPort);
                link.RunPublicEventSocket();
            }

            if (created)
            {
                OnLinkConnected(link);
            }

            return link;
        }

        public override void ForceDisconnect(Link link)
        {
            if (link is ZmqLink zmqLink && RemoveLink(zmqLink))
            {
                zmqLink.CloseAllSockets();
                base.ForceDisconnect(link);
            }
        }

        internal void OnAuthSocketDataReceived(ZmqLink link, byte[] buffer)
        {
            Receive(link, buffer);
        }

        internal void OnCommandSocketDataReceived(ZmqLink link, byte[] buffer)
        {
            Receive(link, buffer);
        }

        internal void OnEventSocketDataReceived(ZmqLink link, byte[] buffer)
        {
            Receive(link, buffer);
        }

        internal void OnPublicEventSocketDataReceived(ZmqLink link, byte[] buffer)
        {
            Receive(link, buffer);
        }

        protected override bool OnSend(Link to, byte[] data, int offset, int count, TimeSpan timeout, OutgoingMessage message)
        {
            if (to is not ZmqLink link)
            {
                return false;
            }

            byte[] command = data;
            if (offset != 0 || count != data.Length)
            {
                command = new byte[count];
                Buffer.BlockCopy(data, offset, command, 0, count);
            }

            bool sent = link.SendCommand(command, timeout == TimeSpan.MaxValue ? Timeout.InfiniteTimeSpan : timeout) > 0;
            if (sent)
            {
                link._OnSent();
            }

            return sent;
        }

        protected override bool OnStart()
        {
            if (m_isRunning)
            {
                return false;
            }

            m_isRunning = true;
            return true;
        }

        protected override bool OnStop()
        {
            if (!m_isRunning)
            {
                return false;
            }

            m_isRunning = false;
            foreach (ZmqLink link in GetLinks())
            {
                RemoveLink(link);
                link.CloseAllSockets();
                OnLinkDisconnected(link);
            }

            return true;
        }

        private bool RemoveLink(ZmqLink link)
        {
            lock (m_syncRoot)
            {
                return m_links.TryGetValue(link.IpAddress, out ZmqLink known) && known == link && m_links.Remove(link.IpAddress);
            }
        }

        private void Receive(ZmqLink link, byte[] buffer)
        {
            if (!m_isRunning || buffer == null || buffer.Length == 0)
            {
                return;
            }

            try
            {
                OnReceived(link, buffer, 0, buffer.Length);
            }
            catch (Exception ex)
            {
                LogManager.WriteWarning($"Link manager {UniqueId}: exception while handling data of {link}: {ex.Message}");
            }
        }
    }
}
