using System.Net.Http;
using System.Text;
using DalroVio.Network.Messages;

namespace DalroVio.Network.Abstraction.Http
{
    /// <summary>
    /// An HTTP request to a device: method and URL (UrlFormat filled with the arguments) on the
    /// device's port, with an optional body. The reply comes back as an HttpIncomingMessage with the
    /// same message id.
    /// </summary>
    public class HttpOutgoingMessage : RequestMessage
    {
        private static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromSeconds(10);

        private readonly int m_messageId;

        public HttpOutgoingMessage(int messageId, uint port, HttpMethod method, string urlFormat, params object[] args)
            : base(null, 0, 0)
        {
            m_messageId = messageId;
            Port = port;
            HttpMethod = method ?? throw new ArgumentNullException(nameof(method));
            UrlFormat = urlFormat ?? string.Empty;
            Args = args ?? Array.Empty<object>();
        }

        public override string MessageId => m_messageId.ToString();

        public override string ReferenceId => MessageId;

        public override TimeSpan Timeout => DEFAULT_TIMEOUT;

        public uint Port { get; }

        public HttpMethod HttpMethod { get; }

        public string UrlFormat { get; }

        public object[] Args { get; }

        public HttpContent Content { get; set; }

        /// <summary>
        /// The path with its arguments, starting with '/'.
        /// </summary>
        public string GetUrl()
        {
            string url = Args.Length > 0 ? string.Format(UrlFormat, Args.Select(a => Uri.EscapeDataString(a?.ToString() ?? string.Empty)).ToArray()) : UrlFormat;
            return url.StartsWith("/", StringComparison.Ordinal) ? url : "/" + url;
        }

        /// <summary>
        /// The request line; the request itself goes out through the link's HTTP client.
        /// </summary>
        public override byte[] Encode()
        {
            return Encoding.UTF8.GetBytes($"{HttpMethod.Method} {GetUrl()}");
        }

        public override string ToString()
        {
            return $"{MessageId} - {HttpMethod.Method} :{Port}{GetUrl()}";
        }
    }
}
