using System.Net;
using System.Net.Http;
using Armonia.Tests.Network;
using DalroVio;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.FirmwareUpdate;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.FirmwareUpdate.Model;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.EventArguments;
using Xunit;

namespace Armonia.Tests.FirmwareUpdate
{
    // The device's side of an aggregated upload command: each answered step counts one more.
    public sealed class UploadCommand : Command, INotifyInnerCommandResult
    {
        public event EventHandler<InnerCommandSuccededEventArgs> InnerCommandSucceded;
        public event EventHandler<InnerCommandFailedEventArgs> InnerCommandFailed;
        public byte[] Firmware { get; init; }
        public string Ip { get; init; }
        public int Step { get; private set; }
        public void Answer() { Step++; InnerCommandSucceded?.Invoke(this, new InnerCommandSuccededEventArgs(this, null)); }
        public void Fail() => InnerCommandFailed?.Invoke(this, new InnerCommandFailedEventArgs(this));
    }

    public sealed class UploadHandler : CommandFirmwareUpdateHandlerBase<UploadCommand>
    {
        public UploadHandler(RemoteEntity entity) : base(entity) { }
        public UploadCommand Command { get; private set; }
        protected override UploadCommand BuildCommand(byte[] firmwareBytes, string ip) => Command = new UploadCommand { Firmware = firmwareBytes, Ip = ip };
        protected override long GetCurrentStep(UploadCommand command) => command.Step;
        protected override long GetTotalSteps(UploadCommand command) => 4;
        protected override string GetDestinationAddress(UploadCommand command) => command.Ip;
    }

    public sealed class TestModel : IFirmwareUpdatableModel
    {
        public TestModel(string id) { FirmwareModelIdentifier = id; }
        public UploadHandler Handler { get; private set; }
        public IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity) => Handler = new UploadHandler(entity);
        public string FirmwareModelIdentifier { get; }
        public string FirmwareUpdateFeedUrl => null;
        public bool IsScpUpload => false;
        public bool WaitOthersUploadsToFinalizeFw => false;
        public FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.Standard;
        public bool IsFirmwareFileEncrypt => false;
        public int MaximumUpdateTime => 60000;
        public string UniqueId => FirmwareModelIdentifier;
        public string Name => UniqueId;
        public string ShortName => UniqueId;
        public string Description => UniqueId;
        public string Category => UniqueId;
        public string Manufacturer => UniqueId;
        public string CompatibilityId => UniqueId;
        public IDeviceFamily DeviceFamily => null;
        public int EntitiesNumber => 1;
        public int SortingIndex => 0;
        public bool AreEntitiesDetailed => false;
        public IEntity CreateEntity(Guid? id) => null;
    }

    public sealed class TestDevice : BaseFirmwareUpdateableEntity
    {
        public TestDevice(RemoteEntity entity, IFirmwareUpdatableModel model) : base(entity, model) { }
        public List<string> Seen { get; } = new();
        public override void OnFirmwareUpdateProgress(FirmwareUpdatingEventArgs args) => Seen.Add("progress " + args.Progress);
        public override void OnFirmwareUpdateError(FirmwareUpdatingErrorEventArgs args) => Seen.Add("error");
    }

    public sealed class HttpUploadHandler : HttpFirmwareUpdateHandlerBase
    {
        private readonly string m_url;
        public HttpUploadHandler(RemoteEntity entity, string url) : base(entity) { m_url = url; }
        protected override Uri BuildUploadUrl(string firmwarePath) => new Uri(m_url + "upload");
        protected override HttpRequestMessage BuildRebootRequest(int numUpdatingEntities) => new HttpRequestMessage(HttpMethod.Post, m_url + "reboot");
    }

    [Collection("Network")]   // shares the download manager, and its UDP devices broadcast on loopback like the network tests
    public class FirmwareUpdateRunTests
    {
        private static RemoteEntity KnownDevice()
        {
            var manager = new CommunicationManager("TEST", 11, 4096);
            Assert.True(manager.TryAddRemoteEntity("UDP_127.0.0.1", "DEV1", "Line", "M1", null, null));
            Assert.True(manager.GetRemoteEntity("DEV1", out RemoteEntity entity));
            return entity;
        }

        [Fact]
        public void UpdateRun_SendsTheDownloadedFirmware_TellsTheProgress_AndEndsOnAnUploadError()
        {
            using var feed = new FeedPeer();
            string id = FirmwareDownloadTests.NewModel();
            byte[] firmware = { 10, 20, 30 };
            feed.PutFeed("/feed.xml", (id, "3.0.0", "/fw/fw.bin", firmware, false));
            FirmwareDownloadTests.Check(new FeedInfo(id, feed.Url + "feed.xml"));
            using var peer = new LinePeer();
            var (manager, entity) = NetworkTestSetup.Connect(peer, new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), peer.Port, int.MaxValue, IPAddress.Parse("255.0.0.0"), string.Empty));
            var model = new TestModel(id);
            var device = new TestDevice(entity, model);
            var updater = FirmwareUpdater.Istance;

            updater.UpdateFirmwares(new[] { device });

            Assert.True(SpinWait.SpinUntil(() => model.Handler?.Command != null, 5000), "the upload did not start");
            var command = model.Handler.Command;
            Assert.Equal(firmware, command.Firmware);
            Assert.Equal(entity.CommunicationAddress.ToString(), command.Ip);
            Assert.True(updater.IsUpdatesRunning && device.IsUpdateInProgress);

            command.Answer();
            command.Fail();

            Assert.Equal(new[] { "progress 25", "error" }, device.Seen.Take(2));
            Assert.True(device.IsInError);
            Assert.False(device.IsUpdateInProgress);
            Assert.False(updater.IsUpdatesRunning);   // a new run may start
            Assert.Null(FirmwareDownloadManager.Istance.GetFirmwareInfo(id).DecryptedFilePathLocal);   // the prepared copy is gone
            device.Dispose();
            manager.Stop();
            Directory.Delete(Path.GetDirectoryName(FirmwareDownloadManager.Istance.GetFirmwareInfo(id).FilePathLocal), true);
        }

        [Fact]
        public void CommandHandler_TellsStepsAsProgress_CompletesAtTheLastStep_AndFailsWithTheCommand()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2 });
            var handler = new UploadHandler(KnownDevice());
            var seen = new List<string>();
            handler.Progress += (s, e) => seen.Add($"{e.DeviceIp} {e.Progress}");
            handler.Completed += (s, e) => seen.Add($"{e.DeviceIp} completed");
            handler.Error += (s, e) => seen.Add($"{e.DeviceIp} error");

            handler.Start(file);   // not connected: the command is not sent, the steps below stand for the device's answers
            var command = handler.Command;
            for (int i = 0; i < 4; i++) command.Answer();
            command.Fail();
            handler.Dispose();
            command.Fail();   // after Dispose the command is no longer followed

            Assert.Equal(new[] { "127.0.0.1 25", "127.0.0.1 50", "127.0.0.1 75", "127.0.0.1 completed", "127.0.0.1 error" }, seen);
            File.Delete(file);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HttpHandler_UploadsTheFileAndRebootsTheDevice_OrTellsTheDeviceRefused(bool accepted)
        {
            using var peer = new FeedPeer();
            if (accepted)
            {
                peer.Files["/upload"] = Array.Empty<byte>();
                peer.Files["/reboot"] = Array.Empty<byte>();
            }
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 5, 6, 7 });
            var handler = new HttpUploadHandler(KnownDevice(), peer.Url);
            var ended = new TaskCompletionSource<string>();
            handler.Completed += (s, e) => ended.TrySetResult("completed");
            handler.Error += (s, e) => ended.TrySetResult("error");

            handler.Start(file);

            Assert.True(ended.Task.Wait(10000));
            Assert.Equal(accepted ? "completed" : "error", ended.Task.Result);
            Assert.Equal(accepted, handler.Finalize(0));
            Assert.Equal("POST /upload", peer.Received[0].Request);
            Assert.Equal(new byte[] { 5, 6, 7 }, peer.Received[0].Body);
            File.Delete(file);
        }
    }
}
