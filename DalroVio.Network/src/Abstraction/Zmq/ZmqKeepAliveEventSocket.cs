/*
 * Adds a silence watchdog to an event socket. A timer is armed when the socket is initialized and
 * stopped when it closes. It fires every 4 s and asks the event poller to reopen the socket once
 * more than 6 s have passed since the last open or non-empty frame. A flag remembers that a reopen
 * was requested, so the first sign of recovery is traced, whether the next tick or a received
 * frame sees it.
 */
using DalroVio.Diagnostics.Logging;
using System.Net;
using ZeroMQ;

namespace DalroVio.Network.Abstraction.ZMQ
{
    public class ZmqKeepAliveEventSocket : ZmqEventSocket
    {
        private const int RECEIVE_TIMEOUT_S = 6;
        private const int TIMER_INTERVAL_MS = 4000;

        private Timer? m_checkTimer;
        private bool m_wasLastScheduledForReconnection = false;
        private readonly object m_syncRoot = new();

        public ZmqKeepAliveEventSocket(Zmq.ZmqLink associatedLink,
                                       IPEndPoint endPoint,
                                       ZmqReceiveCallback receiveHandler) : base(associatedLink, endPoint, receiveHandler)
        {
            // Created without a due time, so it does not fire until InnerInitialize arms it.
            m_checkTimer = new Timer(CheckTimeout);
        }

        protected void CheckTimeout(object? userState)
        {
            // Cheap early exit, repeated under the lock because the timer callback runs on a pool
            // thread and can overlap disposal or closing.
            if (Disposed || Disposing || !IsInitialized)
            {
                this.Trace($"{SocketLogDesc}: does not need reopening because it is disposed ({Disposed}), disposing ({Disposing}) or not initialized ({!IsInitialized})");
                return;
            }

            lock (m_syncRoot)
            {
                if (Disposed || Disposing || !IsInitialized)
                {
                    this.Trace($"{SocketLogDesc}: does not need reopening because it is disposed ({Disposed}), disposing ({Disposing}) or not initialized ({!IsInitialized})");
                    return;
                }

                // Example: a last frame 7 s ago gives 7 > 6, so a reopen is requested.
                // CreateSocket then resets LastReceive, so a socket that stays silent is caught
                // again two ticks later (4 s is not over 6, 8 s is). ReopenSocket refuses while
                // another operation is pending.
                if (DateTime.Now.Subtract(LastReceive).TotalSeconds > RECEIVE_TIMEOUT_S)
                {
                    this.Trace($"{SocketLogDesc}: Reopening socket because it has not receive anything for {RECEIVE_TIMEOUT_S}s");
                    m_wasLastScheduledForReconnection = true;

                    ZmqEventPoller.GetPoller().ReopenSocket(this);
                }
                else
                {
                    //Keep the next trace to understand currently poor degraded network
                    if (m_wasLastScheduledForReconnection || LogManager.DeepNetworkTrace)
                    {
                        m_wasLastScheduledForReconnection = false;
                        this.Trace($"{SocketLogDesc}: does not need reopening because it has received a message at {LastReceive}");
                    }
                }
            }
        }

        #region Protected Methods

        protected override void ConfigureInnerSocket(ZSocket socket)
        {
            base.ConfigureInnerSocket(socket);
            // Caps the inbound message queue of this socket at 100 messages.
            socket.ReceiveHighWatermark = 100;
        }

        protected override void DisposeManagedResources()
        {
            if (m_checkTimer is Timer keepAliveTimer)
            {
                // Cleared before disposal so the null-conditional calls in InnerClose and
                // InnerInitialize skip a disposed timer.
                m_checkTimer = null;
                keepAliveTimer.Dispose();
            }

            base.DisposeManagedResources();
        }

        protected override void InnerClose()
        {
            m_checkTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            base.InnerClose();
        }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            m_checkTimer?.Change(TIMER_INTERVAL_MS, TIMER_INTERVAL_MS);
        }

        protected override void OnDataReceived()
        {
            if (m_wasLastScheduledForReconnection)
            {
                m_wasLastScheduledForReconnection = false;
                this.Trace($"{SocketLogDesc}: was scheduled for reconnection and has received a message");
            }

            base.OnDataReceived();
        }

        #endregion Protected Methods
    }
}
