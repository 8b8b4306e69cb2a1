using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;
using DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;
using DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read;
using RcpUtilities = DalroVio.Audio.Network.Protocols.RCP.Utilities;
using Xunit;

namespace Armonia.Tests.QuattroCanali
{
    public class QuattroCanaliMessageTests
    {
        // A reply frame as the amplifier sends it: STX, 9 header bytes ("QCA", 1, 0 and the tag),
        // the read sections, two CRC bytes and ETX, escaped between the markers.
        private static byte[] Reply(int tag, params (uint Address, float Value)[] sections) =>
            Reply(tag, sections.Select(s => (s.Address, BitConverter.GetBytes(s.Value))).ToArray());

        private static byte[] Reply(int tag, params (uint Address, byte[] Data)[] sections)
        {
            var body = new List<byte> { 81, 67, 65, 1, 0 };
            body.AddRange(BitConverter.GetBytes(tag));
            foreach (var (address, data) in sections)
            {
                body.Add((byte)'R');
                body.AddRange(BitConverter.GetBytes(address));
                body.AddRange(BitConverter.GetBytes((uint)data.Length));
                body.AddRange(data);
            }
            body.AddRange(new byte[] { 0x11, 0x22 });
            var escaped = RcpUtilities.GetEscapedBuffer(body.ToArray(), 0, body.Count);
            return new byte[] { 2 }.Concat(escaped).Append((byte)3).ToArray();
        }

        [Fact]
        public void GetAttenuation_RequestFramesReadSections_AndReplyGivesChannelValues()
        {
            var request = new GetAttenuationRequest(0x01020304, 2);
            var frame = request.Encode();
            Assert.Equal(2, frame[0]);
            Assert.Equal(3, frame[^1]);
            var raw = RcpUtilities.GetUnescapedBuffer(frame, 1, frame.Length - 2);
            Assert.Equal(0x01020304, BitConverter.ToInt32(raw, 0));
            var ch1 = new AttenuationAddresses(1);
            Assert.Equal((byte)'R', raw[4 + 9]);
            Assert.Equal(ch1.StartAddress, BitConverter.ToUInt32(raw, 4 + 9 + 1));
            Assert.Equal(4u, BitConverter.ToUInt32(raw, 4 + 9 + 5));
            Assert.Equal(4 + 2 * 9 + 2, raw.Length);

            var reply = Reply(7, (new AttenuationAddresses(0).StartAddress, -6.5f), (ch1.StartAddress, 12f));
            var response = new GetAttenuationResponse(reply, 0, reply.Length);
            Assert.True(response.IsValid);
            Assert.Equal(request.ReferenceId, response.ReferenceId);
            Assert.Equal(new[] { -6.5, 12.0 }, response.Attenuation);
        }

        [Fact]
        public void Reply_LaterInTheReceiveBuffer_DecodesTheSameAsAtItsStart()
        {
            var reply = Reply(7, (0x40044u, 1f), (0x40084u, 2f));
            var buffer = new byte[] { 0x55, 0x66, 0x77 }.Concat(reply).ToArray();
            var response = new GetAttenuationResponse(buffer, 3, reply.Length);
            Assert.True(response.IsValid);
            Assert.Equal(new[] { 1.0, 2.0 }, response.Attenuation);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void AttenuationReply_WithOtherThanTwoOrFourChannels_IsRejected(int channels)
        {
            var sections = Enumerable.Range(0, channels).Select(i => ((uint)(0x40044 + 0x40 * i), 1f)).ToArray();
            var reply = Reply(7, sections);
            var response = new GetAttenuationResponse(reply, 0, reply.Length);
            Assert.False(response.IsValid);
            Assert.Empty(response.Attenuation);
        }

        [Fact]
        public void NetworkSettings_ReadBackWhatTheWriteRequestSends()
        {
            var write = new DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write.SetNetworkSettingsRequest(1,
                DalroVio.Audio.Common.QuattroCanaliNonDSP.NetworkMode.Static, System.Net.IPAddress.Parse("192.168.1.20"),
                System.Net.IPAddress.Parse("255.255.255.0"), System.Net.IPAddress.Parse("192.168.1.1"));
            var data = ((RCPAdvWriteParametersCollection)write.Collections[0]).Data;
            var reply = Reply(1, (new NetworkSettingsAddresses().StartAddress, data));
            var response = new GetNetworkSettingsResponse(reply, 0, reply.Length);
            Assert.True(response.IsValid);
            Assert.Equal(DalroVio.Audio.Common.QuattroCanaliNonDSP.NetworkMode.Static, response.AddressingMode);
            Assert.Equal(write.IpAddress, response.IpAddress);
            Assert.Equal(write.SubnetMask, response.SubnetMask);
            Assert.Equal(write.Gateway, response.Gateway);
        }

        [Fact]
        public void Reply_ShorterThanAFrameHeader_IsRejected()
        {
            var reply = new byte[] { 2, 81, 67, 65, 1, 0, 0, 0, 0, 0, 3 };
            Assert.False(new GetAttenuationResponse(reply, 0, reply.Length).IsValid);
        }

        [Fact]
        public void Reply_WithATruncatedSectionHeader_EndsDecodingAndIsRejected()
        {
            var reply = new byte[] { 2, 81, 67, 65, 1, 0, 7, 0, 0, 0, (byte)'R', 0x44, 0, 4, 0, 4, 0, 0x11, 0x22, 3 };
            var decode = Task.Run(() => new GetAttenuationResponse(reply, 0, reply.Length).IsValid);
            Assert.True(decode.Wait(TimeSpan.FromSeconds(5)));
            Assert.False(decode.Result);
        }
    }
}
