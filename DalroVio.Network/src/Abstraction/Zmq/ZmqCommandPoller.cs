using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// Polls the command (request/reply) sockets.
    /// </summary>
    /// <remarks>
    /// Each registered socket is paired with a <see cref="ZmqCommandExchange"/> - its request/reply state machine
    /// and its socket operations together. After every poll the poller drives each usable exchange one step.
    ///
    /// Several poller loops can run, see <see cref="ShardCount"/>. Each socket picks its loop (<see cref="For"/>)
    /// by its unique ID, so every call for one socket reaches the same loop.
    /// </remarks>
    public class ZmqCommandPoller : ZmqPollerBase<ZmqCommandExchange>
    {
        #region Constants

        /// <summary>
        /// The default number of poller loops.
        /// </summary>
        private const int DEFAULT_SHARD_COUNT = 1;

        /// <summary>
        /// How long a pass waits when a command is queued but cannot be sent right away, or its send was refused.
        /// </summary>
        private static readonly TimeSpan REFUSED_SEND_WAIT = TimeSpan.FromMilliseconds(5);

        /// <summary>
        /// How long a pass waits when no socket has anything to do - no command queued, no reply awaited.
        /// </summary>
        private static readonly TimeSpan QUIET_WAIT = TimeSpan.FromSeconds(1);

        /// <summary>
        /// How long a socket whose reply timed out waits for the late reply before the poller rebuilds it.
        /// </summary>
        private static readonly TimeSpan STALE_GRACE = TimeSpan.FromSeconds(3);

        #endregion

        #region Fields

        /// <summary>
        /// The sockets' I/O, shared by every exchange of this poller.
        /// </summary>
        private readonly ZmqCommandTransport m_transport;

        /// <summary>
        /// <c>true</c> when an idle exchange has a command queued this pass.
        /// </summary>
        private bool m_canSendNow;

        /// <summary>
        /// <c>true</c> when any exchange has a command queued or awaits a reply this pass.
        /// </summary>
        private bool m_hasWork;

        /// <summary>
        /// <c>true</c> when a send of the last pass would have blocked.
        /// </summary>
        private bool m_sendRefused;

        /// <summary>
        /// The exchanges whose socket delivered a frame in the current pass.
        /// </summary>
        private readonly HashSet<ZmqCommandExchange> m_readable = new HashSet<ZmqCommandExchange>();
        #endregion

        #region Methods

        /// <summary>
        /// Private initialization. Call <see cref="For"/> to get the loop a socket should be registered with.
        /// </summary>
        /// <param name="name">
        /// Name of the poller.
        /// </param>
        private ZmqCommandPoller(string name) : base(name)
        {
            // One transport per loop, so its received-frame store and refusal flag are touched
            // only by this loop's thread.
            m_transport = new ZmqCommandTransport(this);
        }

        /// <summary>
        /// Drives each usable socket's exchange one step, with one clock for the whole pass.
        /// </summary>
        /// <param name="exchanges">The exchanges to pump.</param>
        private void pump(IReadOnlyList<ZmqCommandExchange> exchanges)
        {
            // Every deadline compare in this pass uses this one value, so two sockets sent
            // together time out on the same pass.
            DateTime _now = DateTime.Now; // One clock for the whole pass - reply deadlines don't need more.

            for (int _index = 0; _index < exchanges.Count; _index++)
            {
                ZmqCommandExchange _exchange = exchanges[_index];
                IZmqPollableCommandSocket _socket = _exchange.Socket;

                // Skipped while the socket is gone or an operation on it is running; checked again next pass.
                if (_socket.Socket == null ||
                    _socket.SocketOperation != enSocketOperationRequired.None)
                { continue; }

                // One socket's errors must not take down the poller's loop.
                try
                {
                    // Readable comes only from this pass's poll, as the set is cleared before each
                    // poll.
                    _exchange.Pump(_now, canRead: m_readable.Contains(_exchange));
                }
                catch (Exception _ex)
                {
                    // The exchange's state is left as it was; a throw from the state checks
                    // repeats every pass until the phase changes.
                    _ex.LogAsWarning($"{Name}: {_socket.UniqueID} error while driving the exchange");
                }
            }
        }

        /// <summary>
        /// How long each pass waits for socket readiness - see
        /// <see cref="ZmqPollerBase{TEntry}.GetPollTimeout"/>.
        /// </summary>
        /// <returns>
        /// How long the next pass is expected to block awaiting socket arrival.
        /// </returns>
        protected override TimeSpan GetPollTimeout()
        {
            // A command can be sent: poll without waiting, or hold off briefly when the last send was refused.
            if (m_canSendNow)
            {
                // Zero keeps an idle socket with a queued command from waiting a full poll timeout
                // before its send.
                return m_sendRefused ? REFUSED_SEND_WAIT : TimeSpan.Zero;
            }

            // Nothing can be sent now: the base's poll timeout.
            return PollTimeout;
        }

        /// <summary>
        /// Drops whatever was received for the exchange's socket, so a socket reopened under the same ID never
        /// sees it.
        /// </summary>
        /// <param name="entry">
        /// The socket's exchange.
        /// </param>
        protected override void OnClosing(ZmqCommandExchange entry)
        {
            // Without this, a frame stored under the ID would be read by a later socket opened
            // with the same ID.
            m_transport.Forget(entry.Socket);
        }

        /// <summary>
        /// Stores a polled reply for the exchange's next receive and marks the exchange readable.
        /// </summary>
        /// <param name="entry">The socket's exchange.</param>
        /// <param name="payload">The reply's payload.</param>
        protected override void OnFrameRead(ZmqCommandExchange entry, byte[] payload)
        {
            // A later frame for the same socket overwrites an unread one.
            m_transport.Deliver(entry.Socket, payload);
            m_readable.Add(entry);
        }

        /// <summary>
        /// Nothing polled: the pass waits - <see cref="REFUSED_SEND_WAIT"/> when a command is queued but can't be
        /// sent now, or its send was refused, <see cref="QUIET_WAIT"/> when nothing is to do at all. When a
        /// command can be sent and was not refused, the pass loops back without waiting.
        /// </summary>
        protected override void OnNothingPolled()
        {
            // Polling is skipped for idle sockets, so a queued command on one only gets its send
            // through the pump; returning at once lets it go out on the next pass.
            if (m_canSendNow)
            {
                // Hold off briefly after a refused send rather than spinning.
                if (m_sendRefused)
                { WaitForWakeup(REFUSED_SEND_WAIT); }

                return;
            }

            // Work without a sendable socket means replies are awaited; a short wait keeps reply
            // deadlines checked about every 5 ms instead of every second.
            WaitForWakeup(m_hasWork ? REFUSED_SEND_WAIT : QUIET_WAIT);
        }

        /// <summary>
        /// Called just after every blocking poll - see <see cref="ZmqPollerBase{TEntry}.OnPolled"/>. Drives the
        /// exchanges and records whether a send was refused, so the next poll's wait sees this pass's outcome.
        /// </summary>
        protected override void OnPolled(IReadOnlyList<ZmqCommandExchange> entries)
        {
            // Reset before the pump so SendRefused reflects only this pass's sends.
            m_transport.ClearSendRefused();

            pump(entries);
            // Read after the pump: GetPollTimeout and OnNothingPolled on the next pass decide
            // their wait from this.
            m_sendRefused = m_transport.SendRefused;
        }

        /// <summary>
        /// Before each poll: clears the pass's readable set and learns whether any exchange has work and whether
        /// one of them can send now.
        /// </summary>
        /// <param name="entries">The exchanges the next poll is about to watch.</param>
        protected override void OnPollStarting(IReadOnlyList<ZmqCommandExchange> entries)
        {
            m_readable.Clear();
            m_hasWork = false;
            m_canSendNow = false;

            for (int _index = 0; _index < entries.Count; _index++)
            {
                ZmqCommandExchange _exchange = entries[_index];

                // Nothing queued and no reply awaited (see HasWork).
                if (!_exchange.HasWork) { continue; }

                m_hasWork = true;

                // Only an idle exchange can send; one awaiting or stale is driven by its
                // deadlines, not by a zero wait.
                if (_exchange.Phase == ZmqCommandSocketPhase.Idle)
                { m_canSendNow = true; }
            }
        }

        /// <summary>
        /// Only the command sockets the pass could act on are watched (see
        /// <see cref="ZmqCommandExchange.NeedsPolling"/>).
        /// </summary>
        /// <param name="entry">
        /// The socket's exchange.
        /// </param>
        /// <returns>
        /// <c>true</c> when it must be polled.
        /// </returns>
        protected override bool ShouldPoll(ZmqCommandExchange entry)
        {
            // Idle sockets are not polled: a REQ socket has nothing to read until it sends, and
            // sends are driven from the pump.
            return entry.NeedsPolling;
        }

        /// <summary>
        /// A command exchange watches its socket's read side.
        /// </summary>
        /// <param name="entry">
        /// The socket's exchange.
        /// </param>
        /// <returns>
        /// The socket to watch.
        /// </returns>
        protected override IZmqPollableSocket SocketOf(ZmqCommandExchange entry)
        {
            return entry.Socket;
        }

        /// <summary>
        /// Registers a socket with this loop, paired with a fresh exchange driving it.
        /// </summary>
        /// <param name="socket">
        /// The socket to register.
        /// </param>
        public void AddSocket(IZmqPollableCommandSocket socket)
        {
            // Each registration gets a fresh exchange in Idle, so a reopened registration never
            // inherits a stale phase.
            Register(new ZmqCommandExchange(socket, m_transport, STALE_GRACE));
        }

        /// <summary>
        /// Removes a socket from this loop.
        /// </summary>
        /// <param name="socket">
        /// The socket to remove.
        /// </param>
        public void RemoveSocket(IZmqPollableCommandSocket socket)
        {
            // The exchange is found by its socket; OnClosing then drops any frame stored for it.
            Unregister(socket);
        }
        #endregion

        #region Static

        /// <summary>
        /// Guards the creation of the loops and the shard count.
        /// </summary>
        private static readonly object m_shardsLocker = new object();

        /// <summary>
        /// Number of poller loops the command sockets are spread across.
        /// </summary>
        private static int m_shardCount = DEFAULT_SHARD_COUNT;

        /// <summary>
        /// The loops, created together on first use - see <see cref="For"/>.
        /// </summary>
        private static ZmqCommandPoller[] m_shards;

        /// <summary>
        /// Number of poller loops the command sockets are spread across. Can only be changed before the first
        /// poller is created.
        /// </summary>
        public static int ShardCount
        {
            get { return m_shardCount; }
            set
            {
                // Zero would make the modulo in For divide by zero.
                if (value < 1)
                    throw new ArgumentOutOfRangeException(nameof(ShardCount), value, "At least one loop is needed.");

                lock (m_shardsLocker)
                {
                    // Changing the count after the loops exist would map an ID to a different loop
                    // than the one it registered with.
                    if (m_shards != null)
                        throw new InvalidOperationException("The shard count cannot change once a poller exists.");

                    m_shardCount = value;
                }
            }
        }

        /// <summary>
        /// The loop a socket is polled on - a pure function of the socket, the same loop for every call on one
        /// that registers and closes.
        /// </summary>
        /// <param name="uniqueId">
        /// The socket's unique ID.
        /// </param>
        /// <returns>
        /// The loop the socket belongs on.
        /// </returns>
        public static ZmqCommandPoller For(string uniqueId)
        {
            ZmqCommandPoller[] _shards;

            lock (m_shardsLocker)
            {
                // All loops are built at once under the lock, so the array length, and so every
                // ID's loop, never changes afterwards.
                _shards = m_shards ??= [.. Enumerable.Range(0, m_shardCount)
                    .Select(index => new ZmqCommandPoller($"ZMQ Command Poller {index}"))];
            }

            // Masking clears the sign bit so a negative hash still gives an index in range; with 3
            // loops a hash of -7 becomes 2147483641 and lands on loop 2. string.GetHashCode is
            // only stable within one process, which is enough here as the mapping is never stored.
            return _shards[(uniqueId.GetHashCode() & int.MaxValue) % _shards.Length];
        }

        #endregion
    }
}
