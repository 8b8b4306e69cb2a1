using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.EasyProtocol.Messages.Responses;
using DalroVio.Audio.Protocols.PBusX;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using Xunit;

namespace Armonia.Tests.Easy
{
    // A device family's PBusX handler over a one-field map: the gain, a float at 0x2000.
    internal sealed class PBusXHandler : PBusXEasyProtocolHandler
    {
        public static readonly MemoryAreaMain Map = new MemoryAreaMain(0x2000, 0x2100);
        public static readonly MemoryAreaDetailed Gain = Map.AddField(4, MemoryAreaDetailed.Types.Float, "amp.gain");

        public PBusXHandler() : base(new PBusXProtocolHelper(Map, new MemoryAreaDetailed(null, 0x3000, 0x3004), 1400, 16, k => k)) { }
        public override string Name => "PBusX";
        public override int Version => 97;
        public override bool Supports(LinkManager manager) => true;
    }

    [Collection("Network")]
    public class PBusXEasyProtocolHandlerTests
    {
        private readonly PBusXHandler m_handler = new PBusXHandler();

        // The device's reply: version 1, the request-reply flag, the request's tag, then one collection header
        // ('R' with its data, 'W' bare) for the address.
        private static byte[] Reply(byte[] request, char code, uint address, params byte[] data) =>
            new byte[] { 1, 1 }.Concat(request.Skip(2).Take(4)).Append((byte)code).Concat(BitConverter.GetBytes(address))
                .Concat(BitConverter.GetBytes(4u)).Concat(data).ToArray();

        private List<Operation> Answer(ConversionContext context, Link link, DalroVio.Network.Messages.OutgoingMessage request, byte[] reply) =>
            m_handler.Slice(link, reply, 0, reply.Length).SelectMany(e => m_handler.Convert(context, request, m_handler.Translate(link, e))).ToList();

        // A gain edit becomes a write of the gain's area; the device's bare write echo is its
        // acknowledgement. A read of the key comes back as the key's value.
        [Fact]
        public void GainWriteIsAcknowledged_AndGainReadGivesTheValue()
        {
            var context = m_handler.CreateConversionContext(EasyLink.Entity());
            var write = Assert.IsType<PBusXOutgoingMessage>(Assert.Single(m_handler.Convert(context, new SetGain(-6, "amp.gain"))));
            var sent = write.Encode();

            Assert.Equal(new byte[] { 0, 0 }, sent.Take(2));
            Assert.Equal(new[] { (byte)'W' }.Concat(BitConverter.GetBytes(0x2000u)).Concat(BitConverter.GetBytes(4u)).Concat(BitConverter.GetBytes(-6f)), sent.Skip(6));
            Assert.IsType<ReportAccept>(Assert.Single(Answer(context, null, write, Reply(sent, 'W', 0x2000))));

            var read = (PBusXOutgoingMessage)Assert.Single(m_handler.Convert(context, new GetValueCommand("amp.gain")));
            var value = Assert.IsType<GetValueOperation>(Assert.Single(Answer(context, null, read, Reply(read.Encode(), 'R', 0x2000, BitConverter.GetBytes(-6f)))));
            Assert.Equal(-6f, (float)value.Values["amp.gain"]);
        }

        // A reply that starts part-way into the receive buffer, after a reply already handled, gives the value
        // like one at the buffer's start.
        [Fact]
        public void ReplyPartWayIntoTheBuffer_GivesTheValue()
        {
            var context = m_handler.CreateConversionContext(EasyLink.Entity());
            var read = (PBusXOutgoingMessage)Assert.Single(m_handler.Convert(context, new GetValueCommand("amp.gain")));
            var sent = read.Encode();
            var earlier = Reply(sent, 'W', 0x2000);
            var buffer = earlier.Concat(Reply(sent, 'R', 0x2000, BitConverter.GetBytes(-6f))).ToArray();

            var entry = Assert.Single(m_handler.Slice(null, buffer, earlier.Length, buffer.Length - earlier.Length));
            var value = Assert.IsType<GetValueOperation>(Assert.Single(m_handler.Convert(context, read, m_handler.Translate(null, entry))));
            Assert.Equal(-6f, (float)value.Values["amp.gain"]);
        }

        // A reply about another address is refused, a reply too short for a collection is dropped, and a text
        // frame on the same link goes on to the text protocol.
        [Fact]
        public void ForeignShortAndTextReplies()
        {
            using var easy = new EasyLink();
            var context = m_handler.CreateConversionContext(EasyLink.Entity());
            var read = (PBusXOutgoingMessage)Assert.Single(m_handler.Convert(context, new GetValueCommand("amp.gain")));
            var sent = read.Encode();

            Assert.Equal("Invalid Address", Assert.IsType<ReportReject>(Assert.Single(Answer(context, easy.Link, read, Reply(sent, 'R', 0x2004, new byte[4])))).Reason);
            Assert.Empty(Answer(context, easy.Link, read, Reply(sent, 'W', 0x2000).Take(14).ToArray()));
            var text = EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "BLINKRESP", "1");
            Assert.IsType<BlinkResponse>(m_handler.Translate(easy.Link, Assert.Single(m_handler.Slice(easy.Link, text, 0, text.Length))));
        }
    }
}
