using System.Net;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Network.Abstraction.Zmq;
using ZeroMQ;

namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// One ZeroMQ socket of a link, connected to a port of the device. Initialize hands the socket
    /// to its poller, which creates the inner socket on its own thread; what arrives is passed to
    /// the receive handler with the link.
    /// </summary>
    public abstract class ZmqBaseSocket : DisposableBase
    {
        private readonly ZmqReceiveCallback m_receiveHandler;
        private readonly ZSocketType m_socketType;

        protected ZmqBaseSocket(ZmqLink associatedLink, IPEndPoint endPoint, ZSocketType socketType, ZmqReceiveCallback receiveHandler)
        {
            AssociatedLink = associatedLink ?? throw new ArgumentNullException(nameof(associatedLink));
            EndPoint = endPoint ?? throw new ArgumentNullException(nameof(endPoint));
            m_socketType = socketType;
            m_receiveHandler = receiveHandler;
            UniqueID = $"{associatedLink.UniqueId}:{endPoint.Port}:{socketType}";
            SocketLogDesc = $"ZMQ {socketType} socket {endPoint}";
        }

        /// <summary>
        /// Raised when an exchange on the socket fails (no reply, empty reply, send refused).
        /// </summary>
        public event ZmqCommunicationErrorDelegate CommunicationError;

        public ZmqLink AssociatedLink { get; }

        public IPEndPoint EndPoint { get; }

        public string UniqueID { get; }

        public string SocketLogDesc { get; }

        public ZSocket Socket { get; private set; }

        public bool IsInitialized { get; private set; }

        public bool IsInitializing { get; private set; }

        /// <summary>
        /// True while the socket takes work (between its creation and its close).
        /// </summary>
        public bool CanRun { get; protected set; }

        public bool IsRunning { get; protected set; }

        public void Initialize()
        {
            if (IsDisposedOrDisposing())
            {
                throw new ObjectDisposedException(SocketLogDesc);
            }

            IsInitializing = true;
            try
            {
                InnerInitialize();
                IsInitialized = true;
            }
            finally
            {
                IsInitializing = false;
            }
        }

        public void Close()
        {
            if (!IsInitialized)
            {
                return;
            }

            InnerClose();
        }

        protected abstract void InnerInitialize();

        protected virtual void InnerClose()
        {
            IsInitialized = false;
        }

        /// <summary>
        /// Runs on the poller thread.
        /// </summary>
        protected void CreateInnerSocket()
        {
            CloseInnerSocket();
            ZSocket socket = ZSocket.Create(ZmqFactory.GetContext(), m_socketType);
            ConfigureInnerSocket(socket);
            socket.Connect($"tcp://{EndPoint.Address}:{EndPoint.Port}");
            Socket = socket;
        }

        protected virtual void ConfigureInnerSocket(ZSocket socket)
        {
            // Pending messages are dropped at once on close, so a closed socket never waits.
            socket.Linger = TimeSpan.Zero;
        }

        /// <summary>
        /// Runs on the poller thread.
        /// </summary>
        protected void CloseInnerSocket()
        {
            ZSocket socket = Socket;
            Socket = null;
            if (socket == null)
            {
                return;
            }

            try
            {
                socket.Close();
                socket.Dispose();
            }
            catch (Exception ex)
            {
                LogManager.WriteNetworkTrace($"{SocketLogDesc}: error while closing ({ex.Message})");
            }
        }

        protected void DispatchReceivedData(byte[] data)
        {
            AssociatedLink._OnReceived();
            m_receiveHandler?.Invoke(AssociatedLink, data);
        }

        protected void OnCommunicationError()
        {
            CommunicationError?.Invoke(this, EventArgs.Empty);
        }

        protected override void DisposeManagedResources()
        {
            if (IsInitialized)
            {
                InnerClose();
            }

            CommunicationError = null;
            base.DisposeManagedResources();
        }

        public override string ToString()
        {
            return SocketLogDesc;
        }
    }
}
