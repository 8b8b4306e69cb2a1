using System.Net;
using Armonia.Tests.Network;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Abstraction.Udp;
using Xunit;

namespace Armonia.Tests.Ncanali
{
    [Collection("Network")]
    public class NcanaliFirmwareUpdateTests
    {
        // Firmware: the image goes out as the init/write/CRC steps to the device's address; a block
        // the device's link cannot carry ends the update with an error naming that address.
        [Fact]
        public void Upload_BlockTheLinkCannotCarry_EndsInErrorForTheDevice()
        {
            using var peer = new LinePeer();
            var (manager, entity) = NetworkTestSetup.Connect(peer, new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), peer.Port, int.MaxValue, IPAddress.Parse("255.0.0.0"), string.Empty));
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[2600]);
            var errors = new List<FirmwareUpdatingErrorEventArgs>();
            using var handler = new NcanaliFirmwareUpdateHandler(entity);
            handler.Error += (s, e) => { lock (errors) errors.Add(e); };
            bool progressed = false;
            handler.Progress += (s, e) => progressed = true;

            handler.Start(path);

            Assert.True(SpinWait.SpinUntil(() => { lock (errors) return errors.Count > 0; }, 5000), "no error");
            Assert.Equal(entity.CommunicationAddress.ToString(), errors[0].DeviceIp);
            Assert.False(progressed);
            manager.Stop();
            File.Delete(path);
        }
    }
}
