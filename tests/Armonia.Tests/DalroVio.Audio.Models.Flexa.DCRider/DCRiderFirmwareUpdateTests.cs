using System.Reflection;
using DalroVio.Network;
using Xunit;

namespace Armonia.Tests.DCRiderModels
{
    public class DCRiderFirmwareUpdateTests
    {
        // HTTP firmware update: the handler uploads to the device's update-all path, naming only the
        // firmware file, not its folders.
        [Fact]
        public void UploadUrl_TargetsTheUpdateAllPath_WithTheFileNameOnly()
        {
            var manager = new CommunicationManager("TEST", 11, 4096);
            Assert.True(manager.TryAddRemoteEntity("UDP_127.0.0.1", "DCR1", "Line", "M1", null, null));
            Assert.True(manager.GetRemoteEntity("DCR1", out RemoteEntity entity));
            var type = Type.GetType("DalroVio.Audio.Models.Flexa.DCRider.Models.DCRiderHttpFirmwareUpdateHandler, DalroVio.Audio.Models.Flexa.DCRider", true);
            object handler = Activator.CreateInstance(type, entity);

            var url = (Uri)type.GetMethod("BuildUploadUrl", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(handler, new object[] { Path.Combine("fw", "sub", "dcr.bin") });

            Assert.Equal($"http://{entity.CommunicationAddress}/dcride/updateall/dcr.bin", url.ToString());
            manager.Stop();
        }
    }
}
