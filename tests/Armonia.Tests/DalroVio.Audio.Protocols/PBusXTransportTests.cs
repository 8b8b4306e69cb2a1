using System.Net;
using System.Net.Sockets;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Network.Abstraction.Udp;
using Xunit;

namespace Armonia.Tests.Protocols
{
    [Collection("Network")]
    public class PBusXTransportTests
    {
        [Fact]
        public void PBusXRequest_GoesToThePBusXPortOfTheDevice_NotTheLinksPort()
        {
            using var device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8082));
            device.Client.ReceiveTimeout = 3000;
            var manager = new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), 9, int.MaxValue, IPAddress.Parse("255.0.0.0"), string.Empty);
            Assert.True(manager.Start());
            try
            {
                UdpLink link = manager.GetLink(new IPEndPoint(IPAddress.Loopback, 9));
                Assert.True(manager.Send(link, new byte[] { 1, 2, 3 }, 0, 3, TimeSpan.FromSeconds(1), new PBusXOutgoingMessage(7)));
                IPEndPoint from = null;
                Assert.Equal(new byte[] { 1, 2, 3 }, device.Receive(ref from));
            }
            finally
            {
                manager.Stop();
            }
        }
    }
}
