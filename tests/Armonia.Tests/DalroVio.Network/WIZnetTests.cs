using System.Net;
using System.Text;
using DalroVio.Network.Helpers.WIZnet;
using DalroVio.Network.Helpers.WIZnet.Enums;
using Xunit;

namespace Armonia.Tests.Network
{
    [Collection("Network")]   // the UDP managers broadcast on loopback: one network test at a time
    public class WIZnetTests
    {
        [Fact]
        public void QueryPacket_StartsWithBroadcastHeaders_AndAsksWithoutSaving()
        {
            string text = Encoding.ASCII.GetString(WIZnetManager.CreateQueryPacket().Serialize());

            Assert.StartsWith("MA\u00FF", Encoding.Latin1.GetString(WIZnetManager.CreateQueryPacket().Serialize()));
            Assert.Contains("\r\nPW \r\n", text);
            Assert.Contains("\r\nLI\r\nSM\r\n", text);
            Assert.DoesNotContain("SV\r\n", text);   // nothing changes, so no save and reboot
        }

        [Fact]
        public void Reply_FillsTheModel_AndSkipsUnreadableValues()
        {
            WIZnetManager.CreateQueryPacket();   // the command types register their codes
            var reply = new List<byte>();
            reply.AddRange(Encoding.ASCII.GetBytes("MA"));
            reply.AddRange(new byte[] { 0x00, 0x08, 0xDC, 0x0D, 0x0A, 0x01 });   // raw MAC holding CR LF
            reply.AddRange(Encoding.ASCII.GetBytes("\r\nPW \r\nLI192.168.1.50\r\nSM255.255.255.0\r\nBR12\r\nLP5000\r\nTEx\r\nVRV1.2\r\n"));

            var device = WIZnetManager.Parse(reply.ToArray());

            Assert.Equal("0008DC0D0A01", device.MacAddress.ToString());
            Assert.Equal(IPAddress.Parse("192.168.1.50"), device.IpAddress);
            Assert.Equal(BaudRateEnum.Baud115200, device.BaudRate);
            Assert.Equal((ushort)5000, device.LocalPortNumber);
            Assert.Null(device.CommandModeSwitchCode);   // "x" is not an enable digit
            Assert.Equal("V1.2", device.FirmwareVersion);
            Assert.Null(WIZnetManager.Parse(Encoding.ASCII.GetBytes("LI1.2.3.4\r\n")));   // no MAC: no device
        }
    }
}
