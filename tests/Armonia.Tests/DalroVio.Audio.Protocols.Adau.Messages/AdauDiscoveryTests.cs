using System.Text;
using DalroVio.Audio.Protocols.Adau;
using DalroVio.Audio.Protocols.Adau.Messages.Incoming;
using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;
using Xunit;

namespace Armonia.Tests.AdauProtocol
{
    public class AdauDiscoveryTests
    {
        private static IEnumerable<byte> Read(uint mapAddress, ushort size, string text) =>
            new byte[] { 82 }.Concat(BitConverter.GetBytes(Address.Compute(2, mapAddress))).Concat(BitConverter.GetBytes(size))
                .Concat(Encoding.ASCII.GetBytes(text.PadRight(size, '\0')));

        // STX, source "07", id 'J', model "D0", tag 10101, payload, checksum slot, ETX.
        private static byte[] Reply(params IEnumerable<byte>[] collections) =>
            new byte[] { 2, 48, 55, 74, 68, 48 }.Concat(BitConverter.GetBytes(10101)).Concat(collections.SelectMany(c => c)).Concat(new byte[] { 0, 3 }).ToArray();

        [Fact]
        public void DiscoveryReply_GivesIdentity_FromVendorString()
        {
            var request = new GetDiscoveryInfoRequest("07", 10101, 2);
            var frame = Reply(Read(0x0, 50, "x|DSP|M20D|0001"), Read(0x200, 50, "ACME|Amp|M20D-V|SN42"),
                              Read(0x300, 128, "fw 2.1"), Read(0x100, 16, "Stage left"));

            var reply = new GetDiscoveryInfoResponse(frame, 0, frame.Length);
            Assert.True(reply.IsValid);
            Assert.Equal(request.ReferenceId, reply.ReferenceId);
            Assert.Equal(2u, reply.ModuleId);
            Assert.Equal("x|DSP|M20D|0001", reply.DiscoveryString);
            Assert.Equal("fw 2.1", reply.FirmwareVersionString);
            Assert.Equal("M20D-V|SN42", reply.UniqueId);
            Assert.True(reply.IsInitialized);
        }

        [Fact]
        public void DiscoveryReply_WithoutAllFourFields_IsInvalid()
        {
            var frame = Reply(Read(0x0, 50, "x|DSP|M20D|0001"), Read(0x200, 50, ""), Read(0x300, 128, ""));
            Assert.False(new GetDiscoveryInfoResponse(frame, 0, frame.Length).IsValid);
        }
    }
}
