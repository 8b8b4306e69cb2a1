using System;

namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// A command socket's state within the request/reply exchange - what its last turn with ZMQ left it awaiting.
    /// </summary>
    /// <remarks>
    /// The alternation matters because ZMQ only honours it: the socket demands "always send first and then receive".
    /// </remarks>
    public enum ZmqCommandSocketPhase
    {
        /// <summary>
        /// No command is in flight - nothing was just sent, nothing was left awaiting.
        /// </summary>
        Idle,

        /// <summary>
        /// A command was sent; the socket awaits its reply, the poller watching it for the command timeout.
        /// </summary>
        AwaitingReply,

        /// <summary>
        /// The command timed out and ZMQ still owes a reply - the socket awaiting a late one, or the rebuild.
        /// </summary>
        Stale
    }

    /// <summary>
    /// What a command socket's turn with ZMQ is for - the poller's verdict on its next step.
    /// </summary>
    public enum ZmqCommandSocketAction
    {
        /// <summary>
        /// Sends the queued command.
        /// </summary>
        Send,

        /// <summary>
        /// Reads the reply ZMQ has for the socket.
        /// </summary>
        Receive,

        /// <summary>
        /// The socket's reply timeout has passed with the reply unread.
        /// </summary>
        TimedOut,

        /// <summary>
        /// Throws away the late reply a Stale socket was left with.
        /// </summary>
        Discard,

        /// <summary>
        /// Rebuilds the socket - its stale window ran out with the reply still not read.
        /// </summary>
        Recreate,

        /// <summary>
        /// Nothing this step - nothing queued or nothing ready.
        /// </summary>
        Wait
    }

    /// <summary>
    /// The state machine of one command socket's request/reply exchange.
    ///
    /// ZMQ only honours one exchange per socket: send first, then receive, then send again. A command that
    /// never gets its reply cannot simply be sent again - the socket would still have it waiting, and the next
    /// send would be the second one on the socket. So a timed-out exchange <b>keeps</b> its socket until the
    /// reply arrives or a grace window runs out, and the rebuild only happens when that window finds the socket
    /// still left with it.
    ///
    /// This class is pure decision logic - no I/O and no clock of its own; the owning loop passes the
    /// current time in and acts on the answers, which keeps the logic deterministic and testable.
    /// </summary>
    public class ZmqCommandSocketState
    {
        #region Properties

        /// <summary>
        /// Where in the request/reply cycle the socket is.
        /// </summary>
        public ZmqCommandSocketPhase Phase { get; private set; } = ZmqCommandSocketPhase.Idle;

        #endregion

        #region Methods

        /// <summary>
        /// Decides what the socket's next turn with ZMQ holds, passing the time of the pass.
        /// </summary>
        /// <param name="hasPendingCommand">
        /// <c>true</c> when a command is queued.
        /// </param>
        /// <param name="canRead">
        /// <c>true</c> when the poll reported the socket readable.
        /// </param>
        /// <param name="canWrite">
        /// <c>true</c> when the poll reported the socket writable.
        /// </param>
        /// <param name="now">
        /// The time of the pass.
        /// </param>
        /// <returns>
        /// The turn with ZMQ.
        /// </returns>
        public ZmqCommandSocketAction Advance(DateTime now, bool hasPendingCommand, bool canRead, bool canWrite) =>
            Phase switch
            {
                ZmqCommandSocketPhase.AwaitingReply
                    => canRead
                    ? ZmqCommandSocketAction.Receive
                    : now >= m_replyDeadline
                    ? ZmqCommandSocketAction.TimedOut
                    : ZmqCommandSocketAction.Wait,

                ZmqCommandSocketPhase.Stale
                    => canRead
                    ? ZmqCommandSocketAction.Discard
                    : now >= m_staleDeadline
                    ? ZmqCommandSocketAction.Recreate
                    : ZmqCommandSocketAction.Wait,

                _ => hasPendingCommand && canWrite
                    ? ZmqCommandSocketAction.Send
                    : ZmqCommandSocketAction.Wait
            };

        /// <summary>
        /// Records that a command went out - the socket now owes its reply.
        /// </summary>
        /// <param name="now">The time of the pass.</param>
        /// <param name="replyTimeout">The command's reply timeout.</param>
        public void OnCommandSent(DateTime now, TimeSpan replyTimeout)
        {
            // A second send on a REQ socket before its reply would be refused by ZMQ, so it is
            // refused here first.
            if (Phase is not ZmqCommandSocketPhase.Idle)
            { throw new InvalidOperationException($"A command cannot be sent while the exchange is {Phase}."); }

            Phase = ZmqCommandSocketPhase.AwaitingReply;
            // With a pass at 10:00:00.000 and a 2 s timeout, the pass at or after 10:00:02.000
            // times the reply out.
            m_replyDeadline = now + replyTimeout;
        }

        /// <summary>
        /// Records that the socket was rebuilt - the exchange starts over.
        /// </summary>
        public void OnRecreated() =>
            Phase = ZmqCommandSocketPhase.Idle;

        /// <summary>
        /// Records that the reply arrived and the exchange is over.
        /// </summary>
        public void OnReplyRead()
        {
            // A reply is read only in AwaitingReply; a late one after the timeout goes through the
            // discard path instead.
            if (Phase is not ZmqCommandSocketPhase.AwaitingReply)
            { throw new InvalidOperationException($"No reply is owed while the exchange is {Phase}."); }

            Phase = ZmqCommandSocketPhase.Idle;
        }

        /// <summary>
        /// Records that the command timed out with its reply unread - the socket is now Stale and the
        /// grace window starts.
        /// </summary>
        /// <param name="now">The time of the pass.</param>
        public void OnReplyTimedOut(DateTime now)
        {
            if (Phase is not ZmqCommandSocketPhase.AwaitingReply)
            { throw new InvalidOperationException($"Nothing can time out while the exchange is {Phase}."); }

            Phase = ZmqCommandSocketPhase.Stale;
            // With STALE_GRACE of 3 s, a timeout at 10:00:02 rebuilds the socket on the first pass
            // at or after 10:00:05 if no reply came.
            m_staleDeadline = now + m_staleGrace;
        }

        /// <summary>
        /// Records that the command could not be sent at all - nothing went out, so no reply is owed.
        /// </summary>
        public void OnSendFailed()
        {
            // The phase stays Idle: nothing went out, so no reply is owed.
            if (Phase is not ZmqCommandSocketPhase.Idle)
            { throw new InvalidOperationException($"No send can fail while the exchange is {Phase}."); }
        }

        /// <summary>
        /// Records that a late reply was read off a Stale socket and thrown away.
        /// </summary>
        public void OnStaleReplyDiscarded()
        {
            if (Phase is not ZmqCommandSocketPhase.Stale)
            { throw new InvalidOperationException($"Nothing is there to discard while the exchange is {Phase}."); }

            // The late reply closes the REQ cycle, so the socket can send again without being
            // rebuilt.
            Phase = ZmqCommandSocketPhase.Idle;
        }

        #endregion

        #region Fields

        /// <summary>
        /// When an awaited reply is reported lost.
        /// </summary>
        private DateTime m_replyDeadline;

        /// <summary>
        /// When a Stale socket gives up waiting for its reply and is rebuilt.
        /// </summary>
        private DateTime m_staleDeadline;

        /// <summary>
        /// How long a Stale socket waits for its reply before being rebuilt.
        /// </summary>
        private readonly TimeSpan m_staleGrace;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ZmqCommandSocketState"/>.
        /// </summary>
        /// <param name="staleGrace">
        /// How long a Stale socket waits for its reply before being rebuilt.
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// When the grace is negative.
        /// </exception>
        public ZmqCommandSocketState(TimeSpan staleGrace)
        {
            // A zero grace is allowed and rebuilds on the first pass after the timeout.
            if (staleGrace < TimeSpan.Zero)
            { throw new ArgumentOutOfRangeException(nameof(staleGrace), staleGrace, "The grace cannot be negative."); }

            m_staleGrace = staleGrace;
            Phase = ZmqCommandSocketPhase.Idle;
        }

        #endregion
    }
}
