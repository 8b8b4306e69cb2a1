/*
 * Runs one process-wide poller thread for event sockets. Each ZmqEventSocket is its own poll
 * entry, and every frame the base loop reads for it goes back to that socket's ReadFrame, with
 * this poller as sender. AddSocket and RemoveSocket only schedule the open or close for the poll
 * thread.
 */
namespace DalroVio.Network.Abstraction.ZMQ
{
    public class ZmqEventPoller : ZmqPollerBase<ZmqEventSocket>
    {
        #region Private Fields

        private static readonly object m_pollerLocker = new();
        private static volatile ZmqEventPoller? m_pollerInstance;

        #endregion Private Fields

        #region Constructors

        private ZmqEventPoller() : base("ZMQ Event Poller")
        { }

        #endregion Constructors

        #region Protected Methods

        protected override void OnFrameRead(ZmqEventSocket entry, byte[] payload)
        {
            entry.ReadFrame(this, payload);
        }

        protected override IZmqPollableSocket SocketOf(ZmqEventSocket entry) => entry;

        #endregion Protected Methods

        #region Public Methods

        public void AddSocket(ZmqEventSocket socket) => Register(socket);

        /// <summary>
        /// Double-checked lock: the volatile field lets later calls skip the lock, and the inner
        /// check stops two first callers from each creating a poller.
        /// </summary>
        public static ZmqEventPoller GetPoller()
        {
            if (m_pollerInstance is null)
            {
                lock (m_pollerLocker)
                {
                    if (m_pollerInstance is null)
                    {
                        m_pollerInstance = new ZmqEventPoller();
                    }
                }
            }

            return m_pollerInstance;
        }

        public void RemoveSocket(ZmqEventSocket socket) => Unregister(socket);

        #endregion Public Methods
    }
}
