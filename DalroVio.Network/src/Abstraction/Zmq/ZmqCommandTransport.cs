using System;
using System.Collections.Generic;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using ZeroMQ;

namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// The command sockets' I/O.
    /// </summary>
    public class ZmqCommandTransport : IZmqCommandTransport
    {
        #region Fields

        /// <summary>
        /// The poller whose sockets this transport serves.
        /// </summary>
        private readonly ZmqPollerBase<ZmqCommandExchange> m_poller;

        /// <summary>
        /// The polled replies awaiting their exchange's receive, by socket ID.
        /// </summary>
        private readonly Dictionary<string, byte[]> m_received = new Dictionary<string, byte[]>();

        #endregion

        #region Properties

        /// <summary>
        /// Whether a send that would block was seen since the last reset.
        /// </summary>
        public bool SendRefused { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ZmqCommandTransport"/>.
        /// </summary>
        /// <param name="poller">
        /// The poller whose sockets this transport serves.
        /// </param>
        public ZmqCommandTransport(ZmqPollerBase<ZmqCommandExchange> poller)
        {
            m_poller = poller ?? throw new ArgumentNullException(nameof(poller));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the refusal flag - the poller does that before each pass's pump.
        /// </summary>
        public void ClearSendRefused() => SendRefused = false;

        /// <summary>
        /// Records a polled reply for the exchange's next receive.
        /// </summary>
        /// <param name="socket">
        /// The command socket.
        /// </param>
        /// <param name="payload">
        /// The frame's payload.
        /// </param>
        /// <remarks>
        /// The frame waits until the exchange reads it, on the pump.
        ///
        /// Overwrites any frame still waiting. ZMQ only ever owes a connected REQ one reply.
        /// </remarks>
        public void Deliver(IZmqPollableCommandSocket socket, byte[] payload)
        {
            // Keyed by unique ID, so sockets sharing an ID share one slot.
            m_received[socket.UniqueID] = payload;
        }

        /// <summary>
        /// Drops whatever was received for the command socket.
        /// </summary>
        /// <param name="socket">
        /// The command socket.
        /// </param>
        public void Forget(IZmqPollableCommandSocket socket)
        {
            m_received.Remove(socket.UniqueID);
        }

        /// <summary>
        /// Throws the exchange's socket away and builds a fresh one - see the state machine's docs.
        /// </summary>
        /// <param name="socket">
        /// The command socket.
        /// </param>
        public void Recreate(IZmqPollableCommandSocket socket)
        {
            // A stored frame belongs to the old socket and must not reach the rebuilt one.
            Forget(socket);

            // Logged only when the reopen reports success.
            if (m_poller.ReopenSocket(socket))
            {
                LogManager.WriteWarning($"ZMQ Command Poller {socket.UniqueID}: rebuilding, its reply never arrived");
            }
        }

        /// <summary>
        /// The reply the poll delivered for the socket, or <c>null</c> when none is waiting.
        /// </summary>
        /// <param name="socket">
        /// The command socket.
        /// </param>
        /// <returns>
        /// The reply's payload.
        /// </returns>
        public byte[] TryReceive(IZmqPollableCommandSocket socket)
        {
            // Remove-and-return: each stored frame is received once.
            if (!m_received.Remove(socket.UniqueID, out byte[] _reply))
            { return null; }

            return _reply;
        }

        /// <summary>
        /// Sends a command on a socket within its turn with ZMQ, never blocking.
        /// </summary>
        /// <param name="socket">
        /// The command socket.
        /// </param>
        /// <param name="data">
        /// The command's payload.
        /// </param>
        /// <returns>
        /// Whether the send went out, would block, or failed.
        /// </returns>
        public ZmqCommandSendOutcome TrySend(IZmqPollableCommandSocket socket, byte[] data)
        {
            ZSocket _socket = socket.Socket;
            // A missing socket is a definitive failure, so the sender is released instead of
            // waiting.
            if (_socket == null) { return ZmqCommandSendOutcome.Failed; }

            try
            {
                // DontWait keeps the loop from blocking on one socket while the others' deadlines
                // run.
                if (_socket.SendBytes(data, 0, data.Length, ZSocketFlags.DontWait, out ZError _error))
                { return ZmqCommandSendOutcome.Sent; }

                // EAGAIN is the only retryable outcome; the command stays queued and the pass
                // backs off.
                if (Equals(_error, ZError.EAGAIN))
                {
                    SendRefused = true;
                    return ZmqCommandSendOutcome.WouldBlock;
                }

                LogManager.WriteWarning(
                    $"ZMQ Command Poller {socket.UniqueID}: send refused with '{_error}'");
                return ZmqCommandSendOutcome.Failed;
            }
            catch (Exception _ex)
            {
                // Exceptions become Failed so the sender is released instead of left waiting.
                _ex.LogAsWarning($"ZMQ Command Poller {socket.UniqueID}: exception while sending");
                return ZmqCommandSendOutcome.Failed;
            }
        }
        #endregion
    }
}
