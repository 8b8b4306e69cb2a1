using System.Net;
using Armonia.Tests.Network;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Abstraction.Udp;
using Xunit;

namespace Armonia.Tests.Dsp4Model
{
    [Collection("Network")]
    public class Dsp4FirmwareUpdateTests
    {
        // Fw update: the image goes to the device as block writes; a block the device's
        // link cannot carry ends the update with an error naming the device's address, and no progress.
        [Fact]
        public void Upload_BlockTheLinkCannotCarry_EndsInErrorForTheDevice()
        {
            using var peer = new LinePeer();
            var (manager, entity) = NetworkTestSetup.Connect(peer, new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), peer.Port, int.MaxValue, IPAddress.Parse("255.0.0.0"), string.Empty));
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[2500]);
            var errors = new List<FirmwareUpdatingErrorEventArgs>();
            using var handler = new Dsp4FirmwareUpdateHandler(entity);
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
