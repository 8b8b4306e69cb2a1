using System.Net;
using System.Net.Http;
using System.Text;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;

namespace DalroVio.Network.Abstraction.Http
{
    /// <summary>
    /// UDP link manager whose links also speak HTTP: an HttpOutgoingMessage goes out as an HTTP
    /// request through the link's client, and the answer (or what a web socket of the link pushes)
    /// comes back on the link as a frame (see HttpMessage) that HttpIncomingMessage decodes. Other
    /// messages go out as UDP datagrams.
    /// </summary>
    public class HttpLinkManager : UdpLinkManager
    {
        private const string WEBSOCKET_ID_PREFIX = "WS_";

        public HttpLinkManager(IPEndPoint localEndPoint, int remotePort)
            : base(localEndPoint, remotePort)
        {
        }

        public HttpLinkManager(IPEndPoint localEndPoint, int remotePort, int maxBucketSize, IPAddress subnetMask, string interfaceMacAddress)
            : base(localEndPoint, remotePort, maxBucketSize, subnetMask, interfaceMacAddress)
        {
        }

        /// <summary>
        /// The message id of what arrives on the web socket at path ("/meters/ws" and "meters/ws"
        /// give the same id).
        /// </summary>
        public static string GetWebsocketMessageId(string path)
        {
            return WEBSOCKET_ID_PREFIX + (path ?? string.Empty).Trim('/');
        }

        public static byte[] Encapsulate(HttpMessageType type, string messageId, HttpStatusCode statusCode, byte[] data)
        {
            var frame = new List<byte> { HttpMessage.SOH };
            frame.AddRange(BitConverter.GetBytes((int)type));
            frame.AddRange(Encoding.UTF8.GetBytes(messageId ?? string.Empty));
            frame.Add(HttpMessage.FIELD_SEPARATOR);
            frame.AddRange(Encoding.ASCII.GetBytes(((int)statusCode).ToString()));
            frame.Add(HttpMessage.FIELD_SEPARATOR);
            frame.AddRange(Encoding.ASCII.GetBytes(Convert.ToBase64String(data ?? Array.Empty<byte>())));
            frame.Add(HttpMessage.STX);
            return frame.ToArray();
        }

        /// <summary>
        /// Reads a frame made by Encapsulate from count bytes of buffer at offset; false when the
        /// bytes are not such a frame.
        /// </summary>
        public static bool DeEncapsulate(byte[] buffer, int offset, int count, out HttpMessageType type, out string messageId, out HttpStatusCode statusCode, out byte[] data)
        {
            type = HttpMessageType.Http;
            messageId = null;
            statusCode = 0;
            data = null;

            if (buffer == null || count < 8 || offset < 0 || offset + count > buffer.Length ||
                buffer[offset] != HttpMessage.SOH || buffer[offset + count - 1] != HttpMessage.STX)
            {
                return false;
            }

            type = (HttpMessageType)BitConverter.ToInt32(buffer, offset + 1);
            int start = offset + 5;
            int end = offset + count - 1;
            int first = Array.IndexOf(buffer, HttpMessage.FIELD_SEPARATOR, start, end - start);
            int second = first < 0 ? -1 : Array.IndexOf(buffer, HttpMessage.FIELD_SEPARATOR, first + 1, end - first - 1);
            if (second < 0 ||
                !int.TryParse(Encoding.ASCII.GetString(buffer, first + 1, second - first - 1), out int code))
            {
                return false;
            }

            try
            {
                data = Convert.FromBase64String(Encoding.ASCII.GetString(buffer, second + 1, end - second - 1));
            }
            catch (FormatException)
            {
                return false;
            }

            messageId = Encoding.UTF8.GetString(buffer, start, first - start);
            statusCode = (HttpStatusCode)code;
            return true;
        }

        protected override UdpLink CreateLink(IPEndPoint endPoint)
        {
            return new HttpLink(endPoint, this);
        }

        protected override bool OnSend(Link to, byte[] data, int offset, int count, TimeSpan timeout, OutgoingMessage message)
        {
            if (message is not HttpOutgoingMessage http)
            {
                return base.OnSend(to, data, offset, count, timeout, message);
            }

            if (to is not HttpLink link)
            {
                return false;
            }

            var request = new HttpRequestMessage(http.HttpMethod, new Uri($"http://{link.EndPoint.Address}:{http.Port}{http.GetUrl()}"))
            {
                Content = http.Content
            };

            // The answer arrives later on the link, like any datagram; a request that gets none
            // times out as any other request does.
            Task.Run(async () =>
            {
                try
                {
                    using var cancellation = new CancellationTokenSource(timeout == TimeSpan.MaxValue ? Timeout.InfiniteTimeSpan : timeout);
                    using HttpResponseMessage response = await link.Client.SendAsync(request, cancellation.Token).ConfigureAwait(false);
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    byte[] frame = Encapsulate(HttpMessageType.Http, http.ReferenceId, response.StatusCode, body);
                    link._OnReceived();
                    OnReceived(link, frame, 0, frame.Length);
                }
                catch (Exception ex)
                {
                    LogManager.WriteNetworkTrace($"Link {link.UniqueId}: HTTP request {http} got no answer ({ex.Message})");
                }
                finally
                {
                    request.Dispose();
                }
            });

            link._OnSent();
            return true;
        }

        protected override bool OnStop()
        {
            var links = Links.OfType<HttpLink>().ToList();
            bool stopped = base.OnStop();
            if (stopped)
            {
                foreach (HttpLink link in links)
                {
                    link.Dispose();
                }
            }

            return stopped;
        }

        public override void ForceDisconnect(Link link)
        {
            base.ForceDisconnect(link);
            if (link is HttpLink httpLink && !Links.Contains(httpLink))
            {
                httpLink.Dispose();
            }
        }

        internal void OnWebSocketDataReceived(HttpLink link, string path, byte[] buffer)
        {
            byte[] frame = Encapsulate(HttpMessageType.Websocket, GetWebsocketMessageId(path), HttpStatusCode.OK, buffer);
            link._OnReceived();
            OnReceived(link, frame, 0, frame.Length);
        }
    }
}
