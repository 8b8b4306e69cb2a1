/*
 * Wraps a client WebSocket that is opened synchronously and then read on a background task, which
 * joins fragmented messages into one payload and passes each one to an overridable hook. Connect
 * first runs Disconnect. Then, under m_startStopLocker, it creates a fresh cancellation token,
 * opens the socket bound to a local address and starts the receive loop. Disconnect closes and
 * drops the socket and cancels that token, which ends the loop. The base hook raises BytesReceived
 * with a private copy of the bytes. The nested Json variant also parses each payload as a JSON
 * object and sends objects as text frames.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4;

using BaseImplementations;
using Diagnostics.Logging;
using Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using Utilities;

public class AdvancedWebSocketClient
    : DisposableBase
{
    #region Fields

    /// <summary>
    /// Serializes Connect and Disconnect, so the socket, the token source and ConnectedEndpoint are
    /// swapped together as one step.
    /// </summary>
    private readonly object m_startStopLocker = new();
    /// <summary>
    /// Token of the current connection, shared by the receive loop and SendBytes. Connect replaces
    /// it and Disconnect cancels it.
    /// </summary>
    private CancellationToken m_cancellationToken;
    private CancellationTokenSource m_cancellationTokenSource;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// chunkSize sets the buffer size for each ReceiveAsync call and the starting payload capacity.
    /// The payload buffer grows past it for larger messages.
    /// </summary>
    public AdvancedWebSocketClient(int chunkSize)
    {
        ChunkSize = chunkSize;
    }

    #endregion Constructors

    #region Events

    public event EventHandler<byte[]> BytesReceived;

    #endregion Events

    #region Properties

    public int ChunkSize { get; }
    protected WebSocket Client { get; private set; }
    public string ConnectedEndpoint { get; private set; }
    /// <summary>
    /// Reports Closed when there is no socket, so callers need no null check.
    /// </summary>
    public WebSocketState State => Client?.State ?? WebSocketState.Closed;

    #endregion Properties

    #region Methods

    /// <summary>
    /// Grows buffer by doubling until it holds at least requiredLength, keeping its contents. An
    /// empty buffer jumps straight to requiredLength. Example: length 65536 with 70000 required
    /// gives 131072; length 0 with 10 required gives 10.
    /// </summary>
    private static void ensureCapacity(
        ref byte[] buffer,
        int requiredLength
    )
    {
        if (buffer.Length >= requiredLength)
            return;

        var length = buffer.Length == 0
            ? requiredLength
            : buffer.Length;

        for (; length < requiredLength; length *= 2) ;
        
        Array.Resize(
            ref buffer,
            length
        );
    }

    /// <summary>
    /// Reads whole messages from the socket captured at start, so a later Connect that replaces
    /// Client does not redirect this loop. Each message is built from chunks until EndOfMessage,
    /// then handed to OnPayloadReceived with its byte count. The loop stops when the socket leaves
    /// Open or the token is cancelled. Any error, including a remote close, is logged, and the
    /// captured socket is disposed.
    /// </summary>
    private async void receiveWebSocketLoop()
    {
        var client = Client;

        if (client == null)
            return;

        try
        {
            var chunk = new byte[ChunkSize];
            // Reused across messages. Only the first payloadLength bytes belong to the current
            // message; the bytes after them are left over from older messages.
            var payload = new byte[ChunkSize];

            while (
                client.State == WebSocketState.Open &&
                !m_cancellationToken.IsCancellationRequested
            )
            {
                var payloadLength = 0;

                WebSocketReceiveResult response;
                
                do
                {
                    response = await client
                        .ReceiveAsync(
                            new ArraySegment<byte>(
                                chunk
                            ),
                            m_cancellationToken
                        );

                    // Answers the peer's close handshake, then throws so that the outer catch logs
                    // it and the finally disposes the socket.
                    if (response.MessageType == WebSocketMessageType.Close)
                    {
                        await client.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                        throw new WebSocketException("Remote connection is closed, retry");
                    }

                    // Example with 65536-byte chunks: a 100000-byte message arrives as 65536 and
                    // then 34464 bytes. The second call needs 100000, so the payload doubles to
                    // 131072.
                    ensureCapacity(ref payload, payloadLength + response.Count);

                    Buffer.BlockCopy(
                        src: chunk,
                        dst: payload,
                        srcOffset: 0,
                        dstOffset: payloadLength,
                        count: response.Count
                    );

                    payloadLength += response.Count;
                } while (response.EndOfMessage == false);

                // Handler errors are logged for each message, so one bad payload does not end the
                // loop.
                try
                {
                    OnPayloadReceived(payload, payloadLength);
                }
                catch (Exception ex)
                {
                    ex.LogAsError($"Exception while handling received bytes from websocket '{ConnectedEndpoint}'");
                }
            }
        }
        catch (Exception ex)
        {
            ex.GetLogMessage().WriteError();
        }
        finally
        {
            client.Dispose();
        }
    }

    /// <summary>
    /// Disposes the socket directly, without the close handshake that Disconnect performs.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        ConnectedEndpoint = null;

        Client?.Dispose();
        Client = null;
        
        base.DisposeManagedResources();
    }

    /// <summary>
    /// Hook run after Connect succeeds, outside m_startStopLocker.
    /// </summary>
    protected virtual void OnConnected()
    {
        
    }

    /// <summary>
    /// Hook run at the end of every Disconnect, including the one Connect starts with, even when no
    /// socket was open.
    /// </summary>
    protected virtual void OnDisconnected()
    {
        
    }

    /// <summary>
    /// Copies the count valid bytes into a new array, so subscribers keep data that the loop's
    /// reused buffer would overwrite. With no subscriber, nothing is copied.
    /// </summary>
    protected virtual void OnPayloadReceived(byte[] payload, int count)
    {
        var handler = BytesReceived;

        if (handler == null)
            return;

        var bytes = new byte[count];

        Buffer.BlockCopy(
            src: payload,
            dst: bytes,
            srcOffset: 0,
            dstOffset: 0,
            count: count
        );

        handler.Invoke(this, bytes);
    }

    /// <summary>
    /// Blocks until the socket is open or has failed. Returns false, with ConnectedEndpoint null,
    /// on any exception or when the socket is not Open after connecting. OnConnected runs only on
    /// success.
    /// </summary>
    public bool Connect(
        string url,
        IPAddress localAddress
    )
    {
        Disconnect();

        lock (m_startStopLocker)
        {
            // A fresh token is needed because Disconnect has cancelled the previous one; reusing
            // that one would stop the new loop at once.
            m_cancellationTokenSource = new();
            m_cancellationToken = m_cancellationTokenSource.Token;

            try
            {
                Client = WebSocketFactory.ConnectAsync(
                    new Uri(url),
                    localAddress
                ).GetAwaiter().GetResult();

                // The loop is async void, so the started task completes at its first await while
                // reading goes on. Its errors are handled inside the loop.
                Task.Factory.StartNew(
                    receiveWebSocketLoop,
                    m_cancellationToken
                );
            }
            catch (Exception ex)
            {
                ex.GetLogMessage($"Can't open new websocket instance '{url}'")
                    .WriteError();

                ConnectedEndpoint = null;

                return false;
            }

            // Covers the case where the factory returns without throwing but the socket is null or
            // not open.
            if (Client?.State != WebSocketState.Open)
            {
                ConnectedEndpoint = null;
                return false;
            }

            ConnectedEndpoint = url;
        }

        OnConnected();

        return true;
    }

    /// <summary>
    /// Closes with a normal close status and disposes the socket. Close failures are logged as
    /// warnings and cleanup continues. Always returns true.
    /// </summary>
    public bool Disconnect()
    {
        lock (m_startStopLocker)
        {
            try
            {
                Client?.CloseAsync(
                    WebSocketCloseStatus.NormalClosure,
                    "Closing",
                    CancellationToken.None
                ).GetAwaiter().GetResult();

                Client?.Dispose();
            }
            catch (Exception ex)
            {
                ex.GetLogMessage("Can't close old socket, continuing anyway")
                    .WriteWarning();
                
            }

            Client = null;
            ConnectedEndpoint = null;

            // Cancelling stops the receive loop and any pending ReceiveAsync or SendAsync that
            // uses this token.
            m_cancellationTokenSource?.Cancel();
        }

        OnDisconnected();

        return true;
    }

    /// <summary>
    /// Sends one frame synchronously. Returns false, logging the error, when there is no socket or
    /// the send throws.
    /// </summary>
    public bool SendBytes(byte[] bytes, WebSocketMessageType messageType, WebSocketMessageFlags flags)
    {
        var client = Client;

        if (client == null)
            return false;

        try
        {
            client
                .SendAsync(
                    bytes,
                    messageType,
                    flags,
                    m_cancellationToken
                ).GetAwaiter().GetResult();

            return true;
        }
        catch (Exception ex)
        {
            ex.GetLogMessage($"Exception while sending bytes to websocket '{ConnectedEndpoint}': ")
                .WriteError();
            return false;
        }
    }
    #endregion Methods

    /// <summary>
    /// Adds JSON on top of the byte client: each received payload must be one JSON object, decoded
    /// with Encoder.
    /// </summary>
    public class Json 
        : AdvancedWebSocketClient
    {
        public Json(
            int chunkSize,
            Encoding encoding = null,
            JsonSerializerSettings serializerSettings = default
        ) : base(
            chunkSize
        )
        {
            // Defaults to UTF-8. The same encoding is used both for parsing and for SendJson.
            Encoder = encoding ?? Encoding.UTF8;
            SerializerSettings = serializerSettings;
        }
        
        public event EventHandler<JObject> JsonReceived;
        public Encoding Encoder { get; }
        public JsonSerializerSettings SerializerSettings { get; }

        protected override void OnPayloadReceived(byte[] payload, int count)
        {
            // Runs first, so BytesReceived still fires when parsing fails. A parse exception
            // reaches the receive loop's per-message catch and is logged there.
            base.OnPayloadReceived(payload, count);

            // Reads only the first count bytes, because the rest of the reused payload buffer
            // holds stale data.
            using (var memoryStream = new MemoryStream(payload, 0, count, false))
            {
                using(var streamReader = new StreamReader(memoryStream, Encoder))
                {
                    using(var jsonReader = new JsonTextReader(streamReader))
                    {
                        OnJsonReceived(JObject.Load(jsonReader));
                    }
                }
            }
        }

        protected virtual void OnJsonReceived(JObject obj)
        {
            JsonReceived?.Invoke(this, obj);
        }

        /// <summary>
        /// Serializes obj with SerializerSettings, logs the text as a network trace and sends it as
        /// one complete text message. Returns the result of SendBytes.
        /// </summary>
        public bool SendJson(object obj)
        {
            var text = JsonConvert.SerializeObject(
                obj,
                SerializerSettings
            );

            LogManager.WriteNetworkTrace($"Sending json to websocket '{ConnectedEndpoint}': {text}");

            var bytes = Encoder
                .GetBytes(text);

            return SendBytes(
                bytes,
                WebSocketMessageType.Text,
                WebSocketMessageFlags.EndOfMessage
            );
        }
    }
}
