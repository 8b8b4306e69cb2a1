using System.Text;
using DalroVio.Audio.Network.Protocols.RCP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.QDSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;
using Xunit;

namespace Armonia.Tests.RcpProtocol
{
    public class RcpQdMessageTests
    {
        private static byte[] Frame(string body, byte checksum) =>
            new byte[] { 2 }.Concat(Encoding.ASCII.GetBytes(body)).Append(checksum).Append((byte)3).ToArray();

        [Fact]
        public void GetEvent_RequestFrame_AndReplyValues()
        {
            var request = new GetEventRequest("01", 300);
            // STX, destination "01", id 'E', the event id as four hex characters, XOR checksum, ETX.
            Assert.Equal(Frame("01E012C", 54), request.Encode());

            var reply = Frame("01E00003C0201012D", 66);
            var response = new GetEventResponse(reply, 0, reply.Length);
            Assert.True(response.IsValid);
            Assert.Equal("01", response.SourceId);
            Assert.Equal(request.ReferenceId, response.ReferenceId);
            Assert.Equal(TimeSpan.FromMinutes(60), response.Event.Time);
            Assert.Equal(2, (byte)response.Event.Channel);
            Assert.Equal(RCEvent.EventType.QDOverheat, response.Event.Type);
            Assert.Equal(0x012D, response.Event.NextId);
        }

        [Fact]
        public void GetEvent_ShortPayloadIsRejected_EmptyPayloadMeansNoEvent()
        {
            var shortReply = Frame("01E00003C02", 0x41);
            Assert.False(new GetEventResponse(shortReply, 0, shortReply.Length).IsValid);

            var empty = Frame("01E", 0x41);
            var response = new GetEventResponse(empty, 0, empty.Length);
            Assert.True(response.IsValid);
            Assert.Null(response.Event);
        }

        [Theory]
        [InlineData(new byte[] { 2 }, 12)]
        [InlineData(new byte[] { 3 }, 13)]
        [InlineData(new byte[] { 5, 5 }, 10)]
        [InlineData(new byte[] { 0x41, 0x02 }, 0x43)]
        public void Checksum_NeverCollidesWithTheFrameMarkers(byte[] data, int expected)
        {
            Assert.Equal((byte)expected, Utilities.ComputeChecksum(data, 0, data.Length));
        }
    }
}
