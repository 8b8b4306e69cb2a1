using System;
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Network.Abstraction.Zmq;
using DalroVio.Network.EventArguments;

using ZeroMQ;

namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// ZMQ command socket.
    /// </summary>
    /// <remarks>
    /// The socket follows a strict request/reply discipline: it stays <i>busy</i> from the moment a command is
    /// sent until the reply (or its timeout) arrives, and that command's sender is released as soon as the
    /// transmission resolves - sent, or failed - at the poller.
    /// </remarks>
    public class ZmqCommandSocket : ZmqBaseSocket, IZmqPollableCommandSocket
    {
        #region Events

        /// <summary>
        /// Event fired when the busy status changes
        /// </summary>
        public event LinkBusyStatusChangedEventHandler LinkBusyStatusChanged;

        #endregion

        #region Properties

        public ZSocket Socket => base.Socket;

        /// <inheritdoc/>
        public enSocketOperationRequired SocketOperation { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ZmqCommandSocket"/>.
        /// </summary>
        /// <param name="associatedLink">
        /// The associated link.
        /// </param>
        /// <param name="endPoint">
        /// The socket end point.
        /// </param>
        /// <param name="receiveHandler">
        /// The port's receive handler.
        /// </param>
        public ZmqCommandSocket(ZmqLink associatedLink, System.Net.IPEndPoint endPoint, ZmqReceiveCallback receiveHandler)
            : base(associatedLink, endPoint, ZSocketType.REQ, receiveHandler)
        {
            m_commandQueue = new ThreadSafeQueue<PendingCommand>();
        }

        #endregion

        #region Fields

        #region Lockers

        /// <summary>
        /// The socket operation locker
        /// </summary>
        public object SocketOperationLocker { get; } = new object();

        /// <summary>
        /// Synchronize the access to the IsBusy property
        /// </summary>
        private readonly object m_busyLocker = new object();

        /// <summary>
        /// Synchronize the access to the command queue + socket blocked status
        /// </summary>
        private readonly object m_queueLocker = new object();

        #endregion // Lockers

        #region Other Private fields

        /// <summary>
        /// Indicates that the socket is busy (awaiting a reply)
        /// </summary>
        private bool m_isBusy;

        /// <summary>
        /// The sockets' Queue
        /// </summary>
        private readonly ThreadSafeQueue<PendingCommand> m_commandQueue;

        #endregion // Other Private fields

        #endregion

        #region Methods

        #region Public methods

        /// <summary>
        /// Closes this ports's connection.
        /// </summary>
        public virtual void CloseSocket()
        {
            CloseInnerSocket();
            // The inner socket is closed before IsRunning falls.
            base.IsRunning = false;
        }

        /// <summary>
        /// Initiates a connection
        /// </summary>
        public virtual void CreateSocket()
        {
            if (Disposed || Disposing)
            { throw new ObjectDisposedException(SocketLogDesc, "Can't create the socket because it is disposed or disposing"); }

            if (!IsInitialized && !IsInitializing)
            { throw new InvalidOperationException($"{SocketLogDesc}: can't create the socket because it is not initialized and the initialization is not in progress"); }

            base.IsRunning = true;
            CreateInnerSocket();
        }

        #endregion // Public methods

        /// <summary>
        /// Signals the queued command's send-blocker - the poller calls it once a command has actually been sent.
        /// </summary>
        public void OnCommandSent()
        {
            // The poller passes one command at a time, so the one queued here is the one just sent.
            if (m_commandQueue.TryDequeue(out PendingCommand _pendingCommand))
            {
                _pendingCommand.IsSent = true;
                _pendingCommand.SignalSent();
            }

            // Busy goes true after the sender is released, so a listener sees the socket busy only
            // once the command is out.
            setBusy(busy: true);
        }

        /// <summary>
        /// Reads the poller's reply and dispatches it/detects errors from it.
        /// </summary>
        /// <param name="reply">The reply's payload.</param>
        public void OnReplyReceived(byte[] reply)
        {
            // Still busy if more commands are queued; idle only when the queue drained.
            setBusy(m_commandQueue.Count > 0);

            // An empty frame is reported as a communication error and never dispatched.
            if (reply.Length is 0)
            {
                LogManager.WriteWarning($"{SocketLogDesc}: Received data size <= 0");
                OnCommunicationError();
                return;
            }

            DispatchReceivedData(reply);
        }

        /// <summary>
        /// The poller's verdict: no reply within the command timeout - the socket awaits a late reply or the
        /// rebuild, and a communication error is reported.
        /// </summary>
        public void OnReplyTimedOut()
        {
            LogManager.WriteWarning($"{SocketLogDesc}: no reply within the command timeout");

            // The timed-out command already left the queue when it was sent; only commands queued
            // behind it keep the socket busy.
            setBusy(m_commandQueue.Count > 0);
            OnCommunicationError();
        }

        /// <summary>
        /// The poller's verdict: the command could not be sent - it's dropped from the queue and its waiter
        /// released.
        /// </summary>
        public void OnSendFailed()
        {
            LogManager.WriteWarning($"{SocketLogDesc}: Cmd in Queue not sent");

            // The send failed definitively, so the command is dropped and its blocker released, letting the
            // sender proceed instead of waiting forever on a command that will never go out.
            if (m_commandQueue.TryDequeue(out PendingCommand _pendingCommand))
            { _pendingCommand.SignalSent(); }

            setBusy(m_commandQueue.Count > 0);
            OnCommunicationError();
        }

        /// <summary>
        /// Queues a command for the poller to send, waits for the transmission to resolve, and returns the
        /// number of bytes sent.
        /// </summary>
        /// <remarks>
        /// The reply is dispatched once the poller delivers it (see <see cref="OnReplyReceived"/>).
        /// </remarks>
        /// <param name="command">
        /// The command payload.
        /// </param>
        /// <param name="timeout">
        /// The socket's reply timeout.
        /// </param>
        /// <returns>
        /// The number of bytes sent - the command's length - or <c>0</c> when nothing was sent.
        /// </returns>
        public int SendCommand(byte[] command, TimeSpan timeout)
        {
            using PendingCommand _pendingCommand = new PendingCommand(command, timeout);

            // Queued under the same lock InnerClose takes, so a command is either refused here once the socket
            // is closed, or released by InnerClose.
            lock (m_queueLocker)
            {
                // Once closed, the command is never queued and the caller gets 0 at once instead
                // of blocking.
                if (Disposed || Disposing || !CanRun)
                {
                    LogManager.WriteNetworkTrace($"{SocketLogDesc}: command refused because the socket is closed");
                    return 0;
                }
                m_commandQueue.Enqueue(_pendingCommand);
            }

            // Wake cuts short a QUIET_WAIT so a command on an idle loop goes out without up to a
            // second's delay.
            ZmqCommandPoller.For(UniqueID).Wake();

            // Returns once the command is sent or failed, or InnerClose releases it; the reply
            // itself is not awaited.
            _pendingCommand.WaitSent();

            // The command's length is returned only when the command actually went out; a failed send or a
            // close that released the waiter yields 0.
            return _pendingCommand.IsSent ? command.Length : 0;
        }

        /// <summary>
        /// The command at the head of the queue, still awaiting its transmission - what the poller consults
        /// to decide what to do next.
        /// </summary>
        /// <param name="data">
        /// The command payload.
        /// </param>
        /// <param name="replyTimeout">
        /// The command's reply timeout.
        /// </param>
        /// <returns>
        /// <c>true</c> when a command is still awaiting its transmission.
        /// </returns>
        public bool TryPeekCommand(out byte[] data, out TimeSpan replyTimeout)
        {
            // Peek, not dequeue: the command stays queued until the exchange reports its send
            // outcome.
            if (!m_commandQueue.TryPeek(out PendingCommand _pendingCommand))
            {
                data = Array.Empty<byte>();
                replyTimeout = TimeSpan.Zero;
                return false;
            }

            data = _pendingCommand.Data;
            replyTimeout = _pendingCommand.Timeout;
            return true;
        }

        /// <summary>
        /// Closes the internal socket
        /// </summary>
        protected override void InnerClose()
        {
            // Stop the socket and release its waiters under the same lock SendCommand queues under, so no
            // command is queued after the waiters were released.
            lock (m_queueLocker)
            {
                // CanRun falls before the drain, so no SendCommand can queue behind it.
                CanRun = false;

                // Every waiter is released, so no sender stays blocked on a command that will
                // never be sent.
                while (m_commandQueue.TryDequeue(out PendingCommand _pendingCommand))
                { _pendingCommand.SignalSent(); }
            }

            // No more polling.
            ZmqCommandPoller.For(UniqueID).RemoveSocket(this);

            setBusy(false);

            base.InnerClose();
        }

        /// <summary>
        /// Registers the socket with its poller.
        /// </summary>
        protected override void InnerInitialize()
        {
            // Commands are taken from registration on; they wait in the queue until the poller
            // has opened the inner socket.
            CanRun = true;

            // For always returns the same loop for the ID, so InnerClose removes the socket from
            // the loop it was added to.
            ZmqCommandPoller.For(UniqueID).AddSocket(this);
        }

        /// <summary>
        /// Sets the busy field and fires a public event if a change happens.
        /// </summary>
        /// <param name="busy">The new value</param>
        private void setBusy(bool busy)
        {
            lock (m_busyLocker)
            {
                // The event fires only on a real change; it is raised outside the lock so handlers
                // cannot block other setters.
                if (busy == m_isBusy) { return; }

                m_isBusy = busy;
            }

            // Invoke the event
            LinkBusyStatusChanged?.Invoke(this, new LinkBusyStatusEventArgs(busy));
        }

        #endregion

        #region Inner classes

        /// <summary>
        /// A queued command with its reply timeout.
        /// </summary>
        protected class PendingCommand : DisposableBase
        {
            #region Properties

            /// <summary>
            /// The command payload.
            /// </summary>
            public byte[] Data { get; }

            /// <summary>
            /// The socket's reply timeout.
            /// </summary>
            public TimeSpan Timeout { get; }

            /// <summary>
            /// Whether the command was actually transmitted.
            /// </summary>
            public bool IsSent { get; set; }

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a pending command.
            /// </summary>
            /// <param name="data">
            /// The command payload.
            /// </param>
            /// <param name="timeout">
            /// The socket's reply timeout, travelling with the command so the poller can bound the wait for
            /// the reply.
            /// </param>
            public PendingCommand(byte[] data, TimeSpan timeout)
            {
                Data = data;
                Timeout = timeout;
                m_resetEvent = new(false);
            }

            #endregion

            #region Fields

            /// <summary>
            /// Event that is signalled when the transmission is resolved - sent, or failed.
            /// <see cref="ZmqCommandSocket.SendCommand"/> is the only waiter.
            /// </summary>
            private readonly System.Threading.ManualResetEvent m_resetEvent;

            #endregion

            #region methods

            /// <inheritdoc cref="DisposableBase.DisposeManagedResources"/>
            protected override void DisposeManagedResources()
            {
                m_resetEvent.Dispose();

                base.DisposeManagedResources();
            }

            /// <summary>
            /// Completes this command (must be called just once per instance)
            /// </summary>
            /// <returns>True if the signal was sent, else false</returns>
            public bool SignalSent()
            {
                // A released waiter may already have disposed the command; the signal then does
                // nothing.
                if (IsDisposedOrDisposing()) { return false; }
                return m_resetEvent.Set();
            }

            /// <summary>
            /// Blocks the calling thread until this command is finalized with a SignalSent.
            /// </summary>
            /// <returns>True if the method finished by receiving the signal, false if it was interrupted</returns>
            public bool WaitSent()
            {
                if (IsDisposedOrDisposing()) { return false; }
                // Waits with no timeout; only SignalSent, from a send outcome or a close, ends it.
                return m_resetEvent.WaitOne();
            }

            #endregion
        }

        #endregion // Inner classes
    }
}
