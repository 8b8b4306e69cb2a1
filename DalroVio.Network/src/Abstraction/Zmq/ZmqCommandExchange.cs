using System;

namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// One command socket's request/reply exchange, with the socket operations that drive it.
    /// </summary>
    /// <remarks>
    /// The state machine (<see cref="m_state"/>) decides each pass what the socket's next step is, and
    /// <see cref="Pump"/> carries that step out through the transport. ZMQ only allows send-then-receive on a
    /// request socket, and the state enforces that alternation.
    /// </remarks>
    public class ZmqCommandExchange
    {
        #region Fields

        /// <summary>
        /// The socket the exchange drives.
        /// </summary>
        private readonly IZmqPollableCommandSocket m_socket;

        /// <summary>
        /// Where in the request/reply cycle the exchange is, with the deadlines that close each phase. Changed
        /// only by the operations below, so a pass that decides to send goes and sends.
        /// </summary>
        private readonly ZmqCommandSocketState m_state;

        /// <summary>
        /// The socket's transport - see <see cref="IZmqCommandTransport"/>.
        /// </summary>
        private readonly IZmqCommandTransport m_transport;

        #endregion

        #region Properties

        /// <summary>
        /// <c>true</c> when a command is queued or the exchange is awaiting a reply - the only states in which
        /// the socket has something to do.
        /// </summary>
        public bool HasWork
        {
            get
            {
                // The discarded out value only serves the peek call; the check is whether a
                // command is queued at all.
                byte[] _data;

                // A socket mid-exchange counts as busy even with an empty queue, so an awaited
                // reply keeps the loop polling.
                return NeedsPolling || m_socket.TryPeekCommand(out _data, out _);
            }
        }

        /// <summary>
        /// <c>true</c> when the exchange is past the idle phase and its socket must be polled.
        /// </summary>
        public bool NeedsPolling
        {
            get { return Phase != ZmqCommandSocketPhase.Idle; }
        }

        /// <summary>
        /// Where in the request/reply cycle the exchange is.
        /// </summary>
        public ZmqCommandSocketPhase Phase
        {
            get { return m_state.Phase; }
        }

        /// <summary>
        /// The socket the exchange drives.
        /// </summary>
        public IZmqPollableCommandSocket Socket
        {
            get { return m_socket; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ZmqCommandExchange"/>.
        /// </summary>
        public ZmqCommandExchange(IZmqPollableCommandSocket socket, IZmqCommandTransport transport, TimeSpan staleGrace)
        {
            m_socket = socket ?? throw new ArgumentNullException(nameof(socket));
            m_transport = transport ?? throw new ArgumentNullException(nameof(transport));

            m_state = new ZmqCommandSocketState(staleGrace);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Drives the exchange one step: looks at the socket, lets the state decide what that step holds, and does
        /// it - sends the command, receives the reply, gives up on it, throws a reply still owed away, or rebuilds.
        /// </summary>
        /// <param name="now">
        /// The time of the pass.
        /// </param>
        /// <param name="canRead">
        /// <c>true</c> when the poll reported the socket readable.
        /// </param>
        public void Pump(DateTime now, bool canRead)
        {
            // Peeked, not dequeued: the command leaves the queue only once the socket reports it
            // sent or failed, so a WouldBlock pass finds it again next time.
            bool _hasCommand = m_socket.TryPeekCommand(out byte[] _data, out TimeSpan _replyTimeout);

            // Writing is never ruled out here - the state owns the request/reply alternation.
            switch (m_state.Advance(now, _hasCommand, canRead, canWrite: true))
            {
                case ZmqCommandSocketAction.Send:
                    send(now, _data, _replyTimeout);
                    break;

                case ZmqCommandSocketAction.Receive:
                    receive();
                    break;

                // The socket is told first so the busy flag and error report go out even if the
                // state check throws; the state then starts the stale window from this same pass
                // time.
                case ZmqCommandSocketAction.TimedOut:
                    m_socket.OnReplyTimedOut();
                    m_state.OnReplyTimedOut(now);
                    break;

                case ZmqCommandSocketAction.Discard:
                    discard();
                    break;

                case ZmqCommandSocketAction.Recreate:
                    // Rebuilding also drops any frame stored for the socket, so nothing from the
                    // old socket is read by the new one.
                    m_transport.Recreate(m_socket);
                    m_state.OnRecreated();
                    break;

                default: // ZmqCommandSocketAction.Wait - nothing to do this pass.
                    break;
            }
        }

        /// <summary>
        /// Throws away a reply that came in while the socket was awaiting a stale one.
        /// </summary>
        private void discard()
        {
            // A null here means the readable mark came without a stored frame; the socket stays
            // Stale and the deadline still applies.
            if (m_transport.TryReceive(m_socket) == null) { return; }

            m_state.OnStaleReplyDiscarded();
        }

        /// <summary>
        /// Reads the socket's reply and delivers it to the client's processor.
        /// </summary>
        private void receive()
        {
            byte[] _reply = m_transport.TryReceive(m_socket);

            if (_reply == null) { return; } // Nothing delivered yet - the state keeps waiting.

            // The state moves to Idle before the reply is dispatched, so an exception in dispatch
            // cannot leave the exchange stuck awaiting a reply it already consumed.
            m_state.OnReplyRead();
            m_socket.OnReplyReceived(_reply);
        }

        /// <summary>
        /// Sends the queued command.
        /// </summary>
        private void send(DateTime now, byte[] data, TimeSpan replyTimeout)
        {
            switch (m_transport.TrySend(m_socket, data))
            {
                case ZmqCommandSendOutcome.Sent:
                    // State first: if it throws on a wrong phase, the sender is not released and
                    // the command is not dequeued for a send the state never accepted.
                    m_state.OnCommandSent(now, replyTimeout);
                    m_socket.OnCommandSent();
                    break;

                case ZmqCommandSendOutcome.Failed:
                    // The state check throws outside Idle; in Idle it changes nothing, since no
                    // reply is owed and the next queued command may go out.
                    m_state.OnSendFailed();
                    m_socket.OnSendFailed();
                    break;

                // Only WouldBlock reaches here; the transport has set SendRefused, so the next
                // pass waits REFUSED_SEND_WAIT instead of spinning.
                default: // ZmqCommandSendOutcome.WouldBlock - the command stays queued until the next pass.
                    break;
            }
        }
        #endregion
    }
}
