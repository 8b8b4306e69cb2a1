/*
 * Wraps a SUB socket whose opening, polling and closing are driven by the shared event poller
 * thread. Initialization only registers the socket. The poll thread then calls CreateSocket, polls
 * the inner socket and passes each first frame to ReadFrame, which forwards non-empty data to
 * DispatchReceivedData. Closing or disposing unregisters the socket, so the poll thread later
 * calls CloseSocket. LastReceive records the last open or non-empty frame for subclasses that
 * watch for silence.
 */
using DalroVio.Diagnostics.Logging;
using System.Net;
using ZeroMQ;

namespace DalroVio.Network.Abstraction.ZMQ
{
    public class ZmqEventSocket : ZmqBaseSocket, IZmqPollableSocket
    {
        #region Public Properties

        public ZSocket? Socket { get => base.Socket; }
        /// <summary>
        /// Pending work for the poll thread (None, Open, ReOpen or Close); the poller reads and
        /// changes it under SocketOperationLocker.
        /// </summary>
        public enSocketOperationRequired SocketOperation { get; set; }
        public object SocketOperationLocker { get; } = new();

        #endregion Public Properties

        #region Protected Properties

        protected DateTime LastReceive { get; set; }

        #endregion Protected Properties

        #region Public Constructors

        public ZmqEventSocket(Zmq.ZmqLink associatedLink,
                         IPEndPoint endPoint,
                         ZmqReceiveCallback receiveHandler) : base(associatedLink, endPoint, ZSocketType.SUB, receiveHandler)
        {
            SocketOperation = enSocketOperationRequired.None;
            LastReceive = DateTime.MinValue;
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override void DisposeManagedResources()
        {
            ZmqEventPoller.GetPoller().RemoveSocket(this);
            base.DisposeManagedResources();
        }

        protected override void InnerClose()
        {
            ZmqEventPoller.GetPoller().RemoveSocket(this);
            base.InnerClose();
        }

        /// <summary>
        /// Joins the poller, which marks the socket Open and starts or wakes its thread; the inner
        /// socket is created there, not here.
        /// </summary>
        protected override void InnerInitialize()
        {
            ZmqEventPoller.GetPoller().AddSocket(this);
        }

        protected virtual void OnDataReceived()
        { }

        #endregion Protected Methods

        #region Public Methods

        public virtual void CloseSocket()
        {
            CloseInnerSocket();
            IsRunning = false;
        }

        /// <summary>
        /// The poll thread calls this while holding SocketOperationLocker. It turns
        /// ObjectDisposedException into a scheduled close, and after InvalidOperationException it
        /// tries again on the next pass.
        /// </summary>
        public virtual void CreateSocket()
        {
            if (Disposed || Disposing)
            {
                throw new ObjectDisposedException(SocketLogDesc, "Can't create the socket because it is disposed or disposing");
            }

            if (!IsInitialized && !IsInitializing)
            {
                throw new InvalidOperationException($"{SocketLogDesc}: can't create the socket because it is not initialized and the initialization is not in progress");
            }

            IsRunning = true;
            // Starts the silence clock at opening, so a keep-alive check does not treat a
            // just-opened socket as stale.
            LastReceive = DateTime.Now;

            CreateInnerSocket();
            // An empty subscription prefix matches every message, so the SUB socket receives
            // everything published.
            Socket!.Subscribe([]);
        }

        public void ReadFrame(object sender, byte[] buffer)
        {
            // Frames arriving while an open, reopen or close is pending belong to a socket about
            // to change, and are dropped.
            if (SocketOperation != enSocketOperationRequired.None || Socket is null)
            {
                if (LogManager.DeepNetworkTrace)
                {
                    this.NetworkTrace($"{SocketLogDesc}: Frame discarded (op: {SocketOperation}, sock: {Socket is not null})");
                }
                return;
            }

            if (buffer.Length > 0)
            {
                LastReceive = DateTime.Now;

                if (LogManager.DeepNetworkTrace)
                {
                    this.NetworkTrace($"{SocketLogDesc}: Response received");
                }

                OnDataReceived();
                DispatchReceivedData(buffer);
            }
            else
            {
                if (LogManager.DeepNetworkTrace)
                {
                    this.NetworkTrace($"{SocketLogDesc}: Empty buffer received");
                }
            }
        }

        #endregion Public Methods
    }
}
