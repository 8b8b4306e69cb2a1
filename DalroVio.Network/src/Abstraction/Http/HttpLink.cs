/*
 * Extends a UDP link with an HTTP client and a registry of websocket connections, one per path,
 * each paired with its own cancellation source. OpenWebSocket registers an entry and starts a
 * background receive loop, which connects, joins chunked frames into whole messages and hands each
 * one to the manager. The loop reconnects after remote closes and errors until the entry's token
 * is cancelled. CloseWebSocket removes the entry before cancelling and disposing its socket, so a
 * registered path means the socket should still be running. Dispose cancels and disposes every
 * registered socket and the HTTP client.
 */
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.Network.Abstraction.Http
{
    public class HttpLink : UdpLink, IDisposable
    {
        #region Private Constants

        /// <summary>
        /// Receive buffer size for each ReceiveAsync call; a 2500-byte message arrives as 1024,
        /// 1024 and 452 bytes and is joined before delivery.
        /// </summary>
        private const int CHUNK_SIZE = 1024;

        #endregion Private Constants

        #region Public Properties

        public HttpClient Client { get; }

        /// <summary>
        /// Casts the base manager, so it throws InvalidCastException if base.Manager is not an
        /// HttpLinkManager.
        /// </summary>
        public new HttpLinkManager Manager => (HttpLinkManager)base.Manager;

        #endregion Public Properties

        #region Private Fields

        /// <summary>
        /// Keyed by path; a key's presence means that path should stay connected, which the receive
        /// loop checks after an ObjectDisposedException.
        /// </summary>
        private readonly ThreadSafeDictionary<string, wsRegEntry> m_webSockets;

        #endregion Private Fields

        #region Internal Constructors

        internal HttpLink(IPEndPoint endPoint, HttpLinkManager manager)
            : base(endPoint, manager, $"{manager.UniqueId}_{endPoint.Address}:HTTP")
        {
            ReceiveSlicedPackets = true;
            Client = HttpClientFactory.CreatePermissive(manager.LocalEndPoint.Address);
            m_webSockets = new ThreadSafeDictionary<string, wsRegEntry>();
        }

        #endregion Internal Constructors

        #region Private Methods

        /// <summary>
        /// Starts the loop with Task.Run and returns at once; the loop ends only by returning, on
        /// cancellation, or after handing recovery to Close/OpenWebSocket.
        /// </summary>
        private void connectWebSocket(string path, wsRegEntry entry)
        {
            Task.Run(async () =>
            {
                var cancellationToken = entry.CancellationTokenSource.Token;
                string instanceId = entry.InstanceId;

                while (true)
                {
                    try
                    {
                        LogManager.WriteTrace($"Websocket {instanceId} '{path}' start receiving (link {UniqueId})");

                        var socket = entry.Client;
                        // An aborted socket is not reconnected in place: closing and reopening
                        // makes a fresh entry with a new token and instance id, and this task then
                        // exits. If the entry was already removed, CloseWebSocket returns false
                        // and nothing is reopened.
                        if (socket is not null && socket.State == WebSocketState.Aborted)
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                LogManager.WriteTrace($"Websocket {instanceId} '{path}' state is {WebSocketState.Aborted} but the cancellation is requested so we don't do anything (link {UniqueId})");
                                return;
                            }

                            LogManager.WriteTrace($"Websocket {instanceId} '{path}' state is {WebSocketState.Aborted} so we need close and reopen the connection (link {UniqueId})");

                            if (CloseWebSocket(path))
                            {
                                OpenWebSocket(path);
                            }

                            return;
                        }

                        // Null on the first pass; any state other than Open is disposed and
                        // replaced by a new connection.
                        if (socket is null || socket.State != WebSocketState.Open)
                        {
                            LogManager.WriteTrace($"Websocket {instanceId} '{path}' state is {socket?.State.ToString() ?? "none"} so we need to connect it (link {UniqueId})");
                            socket?.Dispose();

                            socket = await WebSocketFactory.ConnectAsync(new Uri($"ws://{EndPoint.Address}/{path.TrimStart('/').TrimEnd('/')}"), Manager.LocalEndPoint.Address, cancellationToken, null).ConfigureAwait(false);
                            // Stored on the entry so CloseWebSocket and Dispose can abort or
                            // dispose the live socket.
                            entry.Client = socket;

                            LogManager.WriteTrace($"Websocket {instanceId} '{path}' connected with state {socket.State} (link {UniqueId})");
                        }

                        var chunk = new byte[CHUNK_SIZE];

                        // Each outer pass builds and delivers one complete message.
                        do
                        {
                            var buffer = new List<byte>();
                            WebSocketReceiveResult data;
                            do
                            {
                                data = await socket.ReceiveAsync(new ArraySegment<byte>(chunk), cancellationToken).ConfigureAwait(false);

                                // A close frame is acknowledged with a normal closure, then the
                                // thrown exception sends control to the general catch, which waits
                                // and reconnects.
                                if (data.MessageType == WebSocketMessageType.Close)
                                {
                                    await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).ConfigureAwait(false);
                                    throw new WebSocketException("Remote connection is closed, retry");
                                }

                                // Only the first data.Count bytes of the chunk belong to this
                                // frame.
                                buffer.AddRange(chunk.Take(data.Count));
                            }
                            while (!data.EndOfMessage);

                            // Called on the receive task itself, so the next receive waits until
                            // the manager's handler returns.
                            OnWebSocketDataReceived(path, buffer.ToArray());
                        }
                        while (socket.State == WebSocketState.Open && !cancellationToken.IsCancellationRequested);

                        if (cancellationToken.IsCancellationRequested)
                        {
                            LogManager.WriteTrace($"Websocket {instanceId} '{path}' state is {socket.State} but cancellation is request, so we exit (link {UniqueId})");
                            return;
                        }

                        LogManager.WriteTrace($"Websocket {instanceId} '{path}' state is {socket.State} we retry a connection (link {UniqueId})");
                        socket = null;
                        chunk = null;
                    }
                    catch (ObjectDisposedException)
                    {
                        if (m_webSockets.ContainsKey(path))
                        {
                            LogManager.WriteTrace($"Websocket {instanceId} '{path}' has been disposed but it should be running so we need close and reopen the connection (link {UniqueId})");
                            if (CloseWebSocket(path))
                            {
                                OpenWebSocket(path);
                            }
                        }
                        else
                        {
                            LogManager.WriteTrace($"Websocket {instanceId} '{path}' has been disposed, so we should exit (link {UniqueId})");
                        }

                        return;
                    }
                    catch (TaskCanceledException)
                    {
                        LogManager.WriteTrace($"Websocket {instanceId} '{path}' has been canceled, so we should exit (link {UniqueId})");
                        return;
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsWarning($"Exception while handling websocket {instanceId} '{path}', retrying to connect (link {UniqueId})");
                        // Fixed half-second pause before the next attempt; retries have no limit
                        // and stop only when the token is cancelled.
                        await Task.Delay(500).ConfigureAwait(false);
                    }

                    // Checked after every pass, including one that ended in the general catch, so
                    // a cancelled entry never reconnects.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        LogManager.WriteTrace($"Websocket {instanceId} '{path}' state is {entry.Client?.State.ToString() ?? "none"} exited (link {UniqueId})");
                        return;
                    }
                }
            });
        }

        /// <summary>
        /// Forwards each whole message to the manager, tagged with this link and the path.
        /// </summary>
        private void OnWebSocketDataReceived(string path, byte[] buffer)
        {
            Manager.OnWebSocketDataReceived(this, path, buffer);
        }

        /// <summary>
        /// With disposing false, as from the finalizer, nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Client?.Dispose();

                foreach (var entry in m_webSockets.Values)
                {
                    // Cancelling first makes each running loop exit instead of reconnecting after
                    // its socket is disposed.
                    entry.CancellationTokenSource.Cancel();
                    entry.Client?.Dispose();
                }
                m_webSockets.Clear();
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Returns false if the path is not registered. The entry is removed before its socket is
        /// disposed so the receive loop's disposed handler does not reopen it. Exceptions from
        /// Abort or Dispose are swallowed, so a registered path always closes with true.
        /// </summary>
        public bool CloseWebSocket(string path)
        {
            if (!m_webSockets.Remove(path, out var entry))
            {
                LogManager.WriteTrace($"Websocket '{path}' can't be closed because it is not found (link {UniqueId})");
                return false;
            }

            LogManager.WriteTrace($"Websocket {entry.InstanceId} '{path}': closing.. (link {UniqueId})");

            entry.CancellationTokenSource.Cancel();
            try
            {
                entry.Client?.Abort();
                entry.Client?.Dispose();
            }
            catch
            {
            }

            LogManager.WriteTrace($"Websocket {entry.InstanceId} '{path}' successfully closed (link {UniqueId})");

            return true;
        }

        /// <summary>
        /// Returns true once the receive loop is started, not once the socket is connected.
        /// </summary>
        public bool OpenWebSocket(string path)
        {
            // Fast check made without the lock; it is repeated inside the lock scope before the
            // entry is added.
            if (m_webSockets.ContainsKey(path))
            {
                LogManager.WriteTrace($"Websocket '{path}' already opened, so we can't open it again (link {UniqueId})");
                return false;
            }

            LogManager.WriteTrace($"Websocket '{path}' open requested (link {UniqueId})");

            wsRegEntry entry;
            using (var scope = m_webSockets.Lock.CreateUpgradeableReadToken())
            {
                scope.Acquire();

                if (m_webSockets.ContainsKey(path))
                {
                    LogManager.WriteTrace($"Websocket '{path}' already opened, so we can't open it again (link {UniqueId})");
                    return false;
                }

                entry = new wsRegEntry(new CancellationTokenSource());
                m_webSockets.Add(path, entry);
            }

            LogManager.WriteTrace($"Websocket '{path}' created with instance id {entry.InstanceId}, starting connection (link {UniqueId})");

            connectWebSocket(path, entry);

            return true;
        }

        #endregion Public Methods

        #region Destructors

        /// <summary>
        /// Releases nothing, since Dispose(false) only acts on the disposing path.
        /// </summary>
        ~HttpLink()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Skips the finalizer once managed resources have been released.
            GC.SuppressFinalize(this);
        }

        #endregion Destructors

        #region Private Records

        /// <summary>
        /// One registration per open path. Each entry gets a new InstanceId, which tells apart
        /// successive connections on the same path in the trace log.
        /// </summary>
        private record wsRegEntry(CancellationTokenSource CancellationTokenSource)
        {
            /// <summary>
            /// Null until the loop's first connection; replaced on every reconnect.
            /// </summary>
            public WebSocket Client { get; set; } = null;

            public string InstanceId { get; } = Guid.NewGuid().ToString("N");
        }

        #endregion Private Records
    }
}
