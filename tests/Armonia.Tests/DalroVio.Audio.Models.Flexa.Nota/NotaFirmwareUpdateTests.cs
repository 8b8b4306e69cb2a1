using System.Reflection;
using DalroVio.Network;
using Xunit;

namespace Armonia.Tests.NotaModels
{
    public class NotaFirmwareUpdateTests
    {
        [Fact]
        public void UploadUrl_TargetsTheDongleUpdatePath_WithTheFileNameOnly()
        {
            var manager = new CommunicationManager("TEST", 11, 4096);
            Assert.True(manager.TryAddRemoteEntity("UDP_127.0.0.1", "NOTA1", "Line", "M1", null, null));
            Assert.True(manager.GetRemoteEntity("NOTA1", out RemoteEntity entity));
            var type = Type.GetType("DalroVio.Audio.Models.Flexa.Nota.Models.NotaHttpFirmwareUpdateHandler, DalroVio.Audio.Models.Flexa.Nota", true);
            object handler = Activator.CreateInstance(type, entity);

            var url = (Uri)type.GetMethod("BuildUploadUrl", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(handler, new object[] { Path.Combine("fw", "sub", "a.bin") });

            Assert.Equal($"http://{entity.CommunicationAddress}/activedongle/update/a.bin", url.ToString());
            manager.Stop();
        }
    }
}
