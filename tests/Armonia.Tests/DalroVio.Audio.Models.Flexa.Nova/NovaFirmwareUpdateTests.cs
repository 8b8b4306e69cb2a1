using System.Net.Http;
using System.Reflection;
using DalroVio.Network;
using Xunit;

namespace Armonia.Tests.NovaModels
{
    public class NovaFirmwareUpdateTests
    {
        [Fact]
        public void UploadAndReboot_GoToPort1881_WithTheAuthorizationHeader()
        {
            var manager = new CommunicationManager("TEST", 11, 4096);
            Assert.True(manager.TryAddRemoteEntity("UDP_127.0.0.1", "NOVA1", "Line", "M1", null, null));
            Assert.True(manager.GetRemoteEntity("NOVA1", out RemoteEntity entity));
            var type = Type.GetType("DalroVio.Audio.Models.Flexa.Nova.NovaHttpFirmwareUpdateHandler, DalroVio.Audio.Models.Flexa.Nova", true);
            object handler = Activator.CreateInstance(type, entity);
            object Call(string name, params object[] args) => type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, args);

            var url = (Uri)Call("BuildUploadUrl", "fw.bin");
            var reboot = (HttpRequestMessage)Call("BuildRebootRequest", 1);

            Assert.Equal($"https://{entity.CommunicationAddress}:1881/upload", url.ToString());
            Assert.Equal(HttpMethod.Post, reboot.Method);
            Assert.Equal($"https://{entity.CommunicationAddress}:1881/restart", reboot.RequestUri.ToString());
            Assert.Equal(((Dictionary<string, string>)Call("GetExtraHeaders"))["Authorization"], Assert.Single(reboot.Headers.GetValues("Authorization")));
            manager.Stop();
        }
    }
}
