using System.Net;
using System.Net.Sockets;
using System.Text;
using DalroVio.Audio.Test.PBus;
using Xunit;

namespace Armonia.Tests.PBus
{
    public class PBusFrameTests
    {
        // A read reply for the Mezzo name, with CRC and STX/ETX framing, as a device sends it.
        static List<byte> NameReply(string name, out List<byte> frame)
        {
            var cmd = new PBusCmdResp();
            cmd.setOpCode(OpCodes.PBusRead); cmd.setAddr(244); cmd.setSize(80);
            var payload = new byte[80];
            Encoding.ASCII.GetBytes(name).CopyTo(payload, 0);
            cmd.setPayload(payload);
            var resp = new PBusFrameResp();
            resp.addCmd(ref cmd);
            frame = resp.outByteStream(ref resp);
            frame.AddRange(BitConverter.GetBytes(CRC16.calc(0, frame.ToArray(), frame.Count)));
            return new PBusEncapsulation().Encapsulate(frame);
        }

        [Fact]
        public void RequestGoesOutOverUdpAndTheReplyIsDecoded()
        {
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var transport = new PBusTransport(PBusMode.Client, 8002, "QCA");
            transport.initializeConnection("127.0.0.1", ((IPEndPoint)peer.Client.LocalEndPoint).Port);
            var req = new PBusFrameReq();
            var name = new PBusMezzoCmd_Name();
            req.addCmd(ref name);
            transport.sendFrame(ref req);

            IPEndPoint from = null;
            var sent = peer.Receive(ref from).ToList();
            var got = new PBusEncapsulation().ProcessDataToUnpack(sent);
            Assert.Equal("QCA", Encoding.ASCII.GetString(got.Take(3).ToArray()));
            Assert.Equal(new byte[] { 82, 244, 0, 0, 0, 80, 0, 0, 0 }, got.Skip(3).Take(9));

            var reply = NameReply("AMP-1", out _).ToArray();
            peer.Send(reply, reply.Length, from);
            Assert.True(transport.processPendingData());
            var resp = new PBusFrameResp();
            Assert.True(resp.inByteStream(transport.m_pbusencapsulation.collectedUnpackedData, ref resp, "QCA"));
            PBusCmd first = resp.cmds()[0];
            string text = "";
            Assert.True(new PBusMezzoCmd_Name(ref first).GetData(ref text));
            Assert.Equal("AMP-1", text);
        }

        [Theory]
        [InlineData("good", true)]
        [InlineData("crc", false)]
        [InlineData("magic", false)]
        [InlineData("short", false)]
        public void ReceivedFramesAreCheckedForCrcMagicAndLength(string fault, bool expected)
        {
            NameReply("X", out var frame);
            if (fault == "crc") frame[frame.Count - 1] ^= 0xFF;
            if (fault == "magic") { frame[0] = (byte)'M'; }
            if (fault == "short") { frame.RemoveRange(frame.Count - 12, 10); }
            if (fault == "magic" || fault == "short")
            {
                frame.RemoveRange(frame.Count - 2, 2);
                frame.AddRange(BitConverter.GetBytes(CRC16.calc(0, frame.ToArray(), frame.Count)));
            }
            var transport = new PBusTransport(PBusMode.Client, 8002, "QCA");
            Assert.Equal(expected, transport.validateAndParseFrame(frame));
        }

        [Fact]
        public void FramingEscapesControlBytes()
        {
            var data = new List<byte> { 0x01, 0x02, 0x03, 0x1B, 0x40 };
            var wire = new PBusEncapsulation().Encapsulate(data);
            Assert.Equal(new byte[] { 0x02, 0x01, 0x1B, 0x42, 0x1B, 0x43, 0x1B, 0x5B, 0x40, 0x03 }, wire);
            Assert.Equal(data, new PBusEncapsulation().ProcessDataToUnpack(wire));
        }

        [Fact]
        public void CommandPayloadsEncodeAndDecode()
        {
            var write = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH2_PilotToneFreq, 1.0f);
            Assert.Equal(new byte[] { 87, 0xBC, 0x78, 0, 0, 4, 0, 0, 0, 0, 0, 0x80, 0x3F }, write.outByteStream());

            var req = new PBusCmdReq();
            Assert.Equal(13u, req.inByteStream(write.outByteStream()));
            PBusCmd back = new PBusCmd(); back.setOpCode(OpCodes.PBusRead); back.setPayload(req.payload());
            float value = 0;
            Assert.True(new PBusMezzoCmd_MeterFloat(ref back).GetData(ref value));
            Assert.Equal(1.0f, value);

            var disc = new PBusCmd();
            disc.setOpCode(OpCodes.PBusRead);
            disc.setPayload(new byte[] { 192, 168, 10, 109, 0, 0x1A, 0x2B, 3, 4, 5 });
            string ip = "", mac = "";
            Assert.True(new PBusCmd_DiscoveryCmd(ref disc).GetIPandMAC(ref ip, ref mac));
            Assert.Equal(("192.168.10.109", "0:1a:2b:3:4:5"), (ip, mac));
        }

        [Fact]
        public void AReadRequestIsParsedFromItsHeaderAlone()
        {
            var read = new PBusMezzoCmd_Name();
            Assert.Equal(9u, new PBusCmdReq().inByteStream(read.outByteStream()));
        }

        [Theory]
        [InlineData(OpCodes.PBusWrite, 1)]
        [InlineData(OpCodes.PBusRead, 2)]
        public void ReadersRefuseAWrongOpcodeOrPayloadLength(OpCodes op, int length)
        {
            PBusCmd cmd = new PBusCmd();
            cmd.setOpCode(op);
            cmd.setPayload(new byte[length]);
            byte b = 0;
            Assert.False(new PBusMezzoCmd_NoiseGate(ref cmd).GetData(ref b));
            Assert.Equal(0, b);
        }
    }
}
