using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;
using Xunit;

namespace Armonia.Tests.Network
{
    // A small line protocol for the tests: "ID|uid|model", "ACK|ref", "NAK|ref|reason" from the
    // device; "REQ|ref" to it. HTTP answers arrive as the link manager's frames.
    public sealed class PingCommand : Command { public int Retries { get; set; } public string HttpPath { get; set; } }

    public sealed class LineRequest : RequestMessage
    {
        private readonly int m_id;
        public LineRequest(int id, int retries) : base(null, 5, retries) { m_id = id; }
        public override string MessageId => m_id.ToString();
        public override string ReferenceId => MessageId;
        public override TimeSpan Timeout => TimeSpan.FromMilliseconds(400);
        public override byte[] Encode() => Encoding.ASCII.GetBytes($"REQ|{m_id}\n");
    }

    public sealed class LineMessage : ResponseMessage, IInitializationMessage
    {
        private string[] m_parts;
        public LineMessage(byte[] buffer, int offset, int count) : base(0, buffer, offset, count) { }
        public string Kind => m_parts[0];
        public override string MessageId => m_parts.Length > 1 ? m_parts[1] : string.Empty;
        public override string ReferenceId => MessageId;
        public string UniqueId => Kind == "ID" ? m_parts[1] : null;
        public string ModelId => Kind == "ID" ? m_parts[2] : null;
        public string SerialNumber => UniqueId;
        public string Reason => m_parts.Length > 2 ? m_parts[2] : null;

        protected override bool OnDecode(byte[] buffer, int offset, int count, out string sourceId)
        {
            sourceId = "1";
            m_parts = Encoding.ASCII.GetString(buffer, offset, count).TrimEnd('\n').Split('|');
            return m_parts[0] switch { "ID" => m_parts.Length == 3, "ACK" => m_parts.Length == 2, "NAK" => m_parts.Length == 3, _ => false };
        }
    }

    public sealed class LineProtocol : IProtocolHandler
    {
        public string Name => "Line";
        public int Version => 1;
        public bool Supports(LinkManager manager) => manager is UdpLinkManager;
        public ConversionContext CreateConversionContext(RemoteEntity entity) => new ConversionContext(entity);
        public OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, LinkManager manager) => null;
        public OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager manager) => Array.Empty<OutgoingMessage>();
        public OutgoingMessage GetProbeMessage(RemoteEntity entity, LinkManager manager) => null;

        public IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command)
        {
            var ping = (PingCommand)command;
            if (ping.HttpPath != null)
                yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Get, ping.HttpPath);
            else
                yield return new LineRequest(Math.Abs(context.GetUniqueMessageId() % 100000), ping.Retries);
        }

        public IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            if (incomingMessage is HttpIncomingMessage http)
                yield return http.StatusCode == HttpStatusCode.OK ? new ReportAccept() : new ReportReject(http.StatusCode.ToString());
            else if (incomingMessage is LineMessage line && line.Kind != "ID")
                yield return line.Kind == "ACK" ? new ReportAccept() : new ReportReject(line.Reason);
        }

        public IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries) =>
            entries.SelectMany(e => Convert(context, e.OutgoingMessage, e.IncomingMessage));

        public HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count)
        {
            var entries = new List<HandleableEntry>();
            for (int start = offset, i = offset; i < offset + count; i++)
            {
                byte end = buffer[start] == HttpMessage.SOH ? HttpMessage.STX : (byte)'\n';
                if (buffer[i] == end)
                {
                    entries.Add(new HandleableEntry(this, buffer, start, i + 1 - start));
                    start = i + 1;
                }
            }
            return entries.ToArray();
        }

        public IncomingMessage Translate(Link link, HandleableEntry entry) =>
            entry.Data[entry.Offset] == HttpMessage.SOH
                ? new HttpIncomingMessage(0, entry.Data, entry.Offset, entry.Count)
                : new LineMessage(entry.Data, entry.Offset, entry.Count);
    }

    // A device on 127.0.0.1: announces itself, then answers each request with what Reply returns
    // (null: no answer).
    public sealed class LinePeer : IDisposable
    {
        private readonly UdpClient m_client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private readonly CancellationTokenSource m_stop = new CancellationTokenSource();
        public int Port => ((IPEndPoint)m_client.Client.LocalEndPoint).Port;
        public Func<string, int, string> Reply { get; set; } = (id, attempt) => $"ACK|{id}\n";

        public void Announce(IPEndPoint manager, string uid)
        {
            Send($"ID|{uid}|M1\n", manager);
            new Thread(() =>
            {
                var attempts = new Dictionary<string, int>();
                while (!m_stop.IsCancellationRequested)
                {
                    IPEndPoint from = null;
                    UdpReceiveResult r;
                    try { var b = m_client.Receive(ref from); r = new UdpReceiveResult(b, from); } catch (SocketException) { return; } catch (ObjectDisposedException) { return; }
                    if (m_stop.IsCancellationRequested) return;   // closing on Linux ends the receive with an empty read
                    var id = Encoding.ASCII.GetString(r.Buffer).TrimEnd('\n').Split('|')[1];
                    attempts[id] = attempts.GetValueOrDefault(id) + 1;
                    var answer = Reply(id, attempts[id]);
                    if (answer != null) Send(answer, r.RemoteEndPoint);
                }
            }) { IsBackground = true }.Start();
        }

        private void Send(string text, IPEndPoint to) => m_client.Send(Encoding.ASCII.GetBytes(text), text.Length, to);

        public void Dispose() { m_stop.Cancel(); m_client.Dispose(); }
    }

    public static class NetworkTestSetup
    {
        // A running communication manager with one link manager on 127.0.0.1 and the device of
        // the peer found on it.
        public static (CommunicationManager manager, RemoteEntity entity) Connect(LinePeer peer, UdpLinkManager linkManager)
        {
            var manager = new CommunicationManager("TEST", 11, 4096);
            manager.ProtocolManager.Add(new LineProtocol());
            var found = new TaskCompletionSource<RemoteEntity>();
            manager.RemoteEntityFound += (s, e) => found.TrySetResult(e.Entity);
            manager.AddLinkManager(linkManager);
            manager.Start();
            peer.Announce(linkManager.LocalEndPoint, "DEV1");
            Assert.True(found.Task.Wait(3000), "the device was not found");
            return (manager, found.Task.Result);
        }
    }

    // Tests that talk to a peer on the loopback run alone: their per-command timeouts are short.
    [CollectionDefinition("Network", DisableParallelization = true)]
    public class NetworkCollection { }
}
