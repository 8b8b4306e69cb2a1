using System.Net;
using System.Net.Sockets;
using System.Text;
using DalroVio.Services;
using DalroVio.Services.Interfaces;
using DalroVio.Services.Messages;
using Xunit;

namespace Armonia.Tests.Services
{
    public class ServiceManagerTests
    {
        // A message "TX" carrying ASCII text, framed like the services' own messages.
        class TextMessage : IServiceMessage
        {
            public string Code => "TX";
            public string Text { get; set; }
            public byte[] Serialize() => Encoding.ASCII.GetBytes(Code + Text).Concat(new byte[] { 0x19, 0x92 }).ToArray();
            public void LoadParam(byte[] data) => Text = Encoding.ASCII.GetString(data);
        }

        class Server : BaseServiceServerManager
        {
            public Server(string rep, string pub) : base(rep, pub, 50) => RegisterCommandHandler<TextMessage>("TX", m => new TextMessage { Text = m.Text.ToUpperInvariant() });
            public void Publish(IServiceMessage m) => EnqueueForPublishing(m);
            public new void Start() => base.Start();
            public new void Stop() => base.Stop();
        }

        class Client : BaseServiceClientManager
        {
            public readonly List<string> Published = new();
            public Client(string req, string sub) : base(req, sub, 10, 10, 200, 10000) => RegisterMessageHandler<TextMessage>("TX", m => { lock (Published) Published.Add(m.Text); });
            public IServiceMessage Ask(IServiceMessage m) { var item = Enqueue(m); item.Waiter.WaitOne(15000); return item.Response; }
            public IServiceMessage Parse(byte[] bytes) => ParseMessage(bytes);
            public new void Start() => base.Start();
            public new void Stop() => base.Stop();
        }

        static string Endpoint()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return $"tcp://127.0.0.1:{port}";
        }

        [Fact]
        public void ClientRequestsAreAnsweredAndPublishedMessagesArrive()
        {
            string rep = Endpoint(), pub = Endpoint();
            var server = new Server(rep, pub);
            var client = new Client(rep, pub);
            server.Start();
            client.Start();
            try
            {
                var reply = Assert.IsType<TextMessage>(client.Ask(new TextMessage { Text = "ping" }));
                Assert.Equal("PING", reply.Text);
                Assert.IsType<EmptyServiceMessage>(client.Ask(new EmptyServiceMessage()));

                var deadline = DateTime.UtcNow.AddSeconds(5);
                while (DateTime.UtcNow < deadline && !client.Published.Contains("event"))
                {
                    server.Publish(new TextMessage { Text = "event" });
                    Thread.Sleep(100);
                }
                Assert.Contains("event", client.Published);
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        [Theory]
        [InlineData("TXab\u0019\u0092cd", "ab")]
        [InlineData("TXab\u0019", "ab\u0019")]
        [InlineData("TXab", "ab")]
        public void ParametersEndAtTheMarker(string frame, string text)
        {
            var bytes = frame.Select(c => (byte)c).ToArray();
            Assert.Equal(text, Assert.IsType<TextMessage>(new Client("tcp://127.0.0.1:1", "tcp://127.0.0.1:1").Parse(bytes)).Text);
        }

        [Fact]
        public void ShortFramesAndUnknownCodesAreNotMessages()
        {
            var client = new Client("tcp://127.0.0.1:1", "tcp://127.0.0.1:1");
            Assert.Null(client.Parse(new byte[] { 0x54 }));
            Assert.Null(client.Parse(Encoding.ASCII.GetBytes("ZZ")));
            Assert.IsType<EmptyServiceMessage>(client.Parse(Encoding.ASCII.GetBytes("00")));
        }
    }
}
