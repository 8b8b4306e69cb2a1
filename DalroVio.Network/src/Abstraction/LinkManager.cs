using DalroVio.Diagnostics.Logging;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Messages;

namespace DalroVio.Network.Abstraction
{
    /// <summary>
    /// Owns the links of one communication interface (a network address, a serial port): starts and
    /// stops it, sends bytes on its links and reports links going up and down and the bytes that
    /// arrive on them.
    /// </summary>
    public abstract class LinkManager
    {
        private readonly object m_stateSyncRoot = new object();

        protected LinkManager(string uniqueId)
        {
            UniqueId = uniqueId ?? string.Empty;
        }

        public event EventHandler<LinkManagerStartedEventArgs> Started;

        public event EventHandler<LinkManagerStoppedEventArgs> Stopped;

        public event EventHandler<LinkEventArgs> LinkConnected;

        public event EventHandler<LinkEventArgs> LinkDisconnected;

        public event EventHandler<LinkDataReceivedEventArgs> DataReceived;

        public string UniqueId { get; }

        public abstract bool IsRunning { get; }

        /// <summary>
        /// The link that reaches every device of the interface (discovery goes out on it).
        /// </summary>
        public abstract Link BroadcastLink { get; }

        public abstract LinkKind LinksKind { get; }

        public abstract CommunicationMode LinksMode { get; }

        public virtual bool CanSend => true;

        public bool Start()
        {
            bool started;
            lock (m_stateSyncRoot)
            {
                started = OnStart();
            }

            if (started)
            {
                Started?.Invoke(this, new LinkManagerStartedEventArgs(this));
            }

            return started;
        }

        public bool Stop()
        {
            bool stopped;
            lock (m_stateSyncRoot)
            {
                stopped = OnStop();
            }

            if (stopped)
            {
                Stopped?.Invoke(this, new LinkManagerStoppedEventArgs(this));
            }

            return stopped;
        }

        /// <summary>
        /// Sends count bytes of data from offset on the link; false when the manager is not running,
        /// cannot send, or the link refused the bytes.
        /// </summary>
        public bool Send(Link to, byte[] data, int offset, int count, TimeSpan timeout, OutgoingMessage message)
        {
            if (to == null || data == null || !IsRunning || !CanSend)
            {
                return false;
            }

            if (to.Manager != this)
            {
                LogManager.WriteWarning($"Link manager {UniqueId}: can't send on link {to} that belongs to {to.Manager?.UniqueId}");
                return false;
            }

            bool sent = OnSend(to, data, offset, count, timeout, message);
            if (sent)
            {
                to._LastDataSent = DateTime.Now;
            }

            return sent;
        }

        /// <summary>
        /// Drops the link as if the device had gone away.
        /// </summary>
        public virtual void ForceDisconnect(Link link)
        {
            if (link != null && link.Manager == this)
            {
                OnLinkDisconnected(link);
            }
        }

        /// <summary>
        /// What rebuilds this manager when its interface comes back; null when it cannot be rebuilt.
        /// </summary>
        public virtual LinkManagerReconnector GetReconnector()
        {
            return null;
        }

        protected abstract bool OnStart();

        protected abstract bool OnStop();

        protected abstract bool OnSend(Link to, byte[] data, int offset, int count, TimeSpan timeout, OutgoingMessage message);

        protected void OnLinkConnected(Link link)
        {
            LinkConnected?.Invoke(this, new LinkEventArgs(link));
        }

        protected void OnLinkDisconnected(Link link)
        {
            LinkDisconnected?.Invoke(this, new LinkEventArgs(link));
        }

        protected void OnReceived(Link link, byte[] data, int offset, int count)
        {
            if (link == null || data == null || count <= 0)
            {
                return;
            }

            link._LastDataReceived = DateTime.Now;
            DataReceived?.Invoke(this, new LinkDataReceivedEventArgs(link, data, offset, count));
        }

        public override string ToString()
        {
            return UniqueId;
        }
    }
}
