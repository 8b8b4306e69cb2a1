using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using DalroVio;
using DalroVio.Entities.Firmware;
using DalroVio.FirmwareUpdate;
using DalroVio.FirmwareUpdate.EventsArgs;
using DalroVio.PrivateSecurity;
using Xunit;

namespace Armonia.Tests.FirmwareUpdate
{
    public record FeedInfo(string FirmwareModelIdentifier, string FirmwareUpdateFeedUrl) : IProvideFirmwareFeedInfo;

    /// <summary>
    /// A firmware feed server (or a device's HTTP side) on 127.0.0.1: answers the paths put in Files
    /// (GET with their bytes), any other path with 404; keeps the bodies of the other requests.
    /// </summary>
    public sealed class FeedPeer : IDisposable
    {
        private readonly HttpListener m_listener = new();
        public Dictionary<string, byte[]> Files { get; } = new();
        public List<(string Request, byte[] Body)> Received { get; } = new();
        public string Url { get; }

        public FeedPeer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            _ = Task.Run(async () =>
            {
                while (m_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await m_listener.GetContextAsync(); } catch { return; }
                    byte[] body;
                    if (ctx.Request.HttpMethod is not ("GET" or "HEAD"))
                    {
                        using var data = new MemoryStream();
                        ctx.Request.InputStream.CopyTo(data);
                        lock (Received) Received.Add((ctx.Request.HttpMethod + " " + ctx.Request.Url!.AbsolutePath, data.ToArray()));
                    }
                    lock (Files) Files.TryGetValue(ctx.Request.Url!.AbsolutePath, out body);
                    ctx.Response.StatusCode = body == null ? 404 : 200;
                    ctx.Response.ContentLength64 = body?.Length ?? 0;
                    if (body != null && ctx.Request.HttpMethod == "GET") ctx.Response.OutputStream.Write(body);
                    ctx.Response.Close();
                }
            });
        }

        /// <summary>Serves a feed (encrypted as the program's feeds are) listing (model, version, file path, bytes, isBad).</summary>
        public void PutFeed(string path, params (string Model, string Version, string File, byte[] Bytes, bool IsBad)[] entries)
        {
            var xml = new StringBuilder("<?xml version=\"1.0\"?><ArrayOfFwVersionDetails>");
            foreach (var e in entries)
            {
                xml.Append($"<FwVersionDetails isBad=\"{(e.IsBad ? "true" : "false")}\"><Model>{e.Model}</Model><Version>{e.Version}</Version>" +
                           $"<CheckSum>{Convert.ToHexString(MD5.HashData(e.Bytes)).ToLower()}</CheckSum><FileUri>{Url.TrimEnd('/')}{e.File}</FileUri></FwVersionDetails>");
                lock (Files) Files[e.File] = e.Bytes;
            }
            string plain = Path.GetTempFileName();
            File.WriteAllText(plain, xml.Append("</ArrayOfFwVersionDetails>").ToString());
            Assert.True(Cypher.Encrypt(plain, out byte[] encrypted));
            File.Delete(plain);
            lock (Files) Files[path] = encrypted;
        }

        public void Dispose() => m_listener.Close();
    }

    [Collection("Network")]   // shares the download manager, and its UDP devices broadcast on loopback like the network tests
    public class FirmwareDownloadTests
    {
        internal static string NewModel() => "T" + Guid.NewGuid().ToString("N")[..8].ToUpper();

        /// <summary>Runs a check of the models' feeds and waits for its end; the firmwares whose download started.</summary>
        internal static List<string> Check(params FeedInfo[] models)
        {
            var manager = FirmwareDownloadManager.Istance;
            manager.Initialize();
            var started = new List<string>();
            EventHandler<FirmwareDownloadStartedEventArgs> onStarted = (s, e) => started.AddRange(e.FirmwaresToDownload.Select(x => x.Model + " " + x.Version));
            manager.FirmwareDownloadsStarted += onStarted;
            manager.CheckUpdateAvailability(models);
            Assert.True(SpinWait.SpinUntil(() => manager.CanDoCheck, 10000), "the check did not end");
            manager.FirmwareDownloadsStarted -= onStarted;
            return started;
        }

        [Fact]
        public void Check_DownloadsTheNewestGoodFirmwareOfTheModel_AndPreparesItForTheUpdate()
        {
            using var peer = new FeedPeer();
            string model = NewModel();
            byte[] firmware = { 1, 2, 3, 4, 5 };
            peer.PutFeed("/feed.xml",
                (model, "1.0.0", "/fw/old.bin", new byte[] { 9 }, false),
                (model, "1.2.0", "/fw/new%20one.bin", firmware, false),
                (model, "1.3.0", "/fw/bad.bin", new byte[] { 7 }, true),
                ("OTHER", "9.0.0", "/fw/other.bin", new byte[] { 8 }, false));
            var manager = FirmwareDownloadManager.Istance;
            var loaded = new List<string>();
            manager.FeedFileLoaded += (s, e) => loaded.Add(e.Model);

            Assert.Contains(model + " 1.2.0", Check(new FeedInfo(model, peer.Url + "feed.xml")));

            var info = manager.GetFirmwareInfo(model.ToLower());   // ids match whatever their case
            Assert.Contains(model, loaded);
            Assert.True(info.IsDownloadFinished);
            Assert.Equal("new one.bin", Path.GetFileName(info.FilePathLocal));
            Assert.Equal(firmware, File.ReadAllBytes(info.FilePathLocal));
            Assert.True(manager.IsBadFirmware(model, "v1.3"));
            Assert.False(manager.IsBadFirmware(model, "1.2.0"));

            string prepared = manager.DecryptFirmware(model, FirmwareUpdateType.Standard, false);
            Assert.Equal(firmware, File.ReadAllBytes(prepared));
            info.DecryptedFilePathLocal = prepared;
            manager.ClearDecryptedFirmwares();
            Assert.False(File.Exists(prepared));
            Assert.Null(info.DecryptedFilePathLocal);
            Assert.True(File.Exists(info.FilePathLocal));   // the downloaded firmware stays

            // checked again: what is downloaded already is not downloaded again
            Assert.DoesNotContain(Check(new FeedInfo(model, peer.Url + "feed.xml")), x => x.StartsWith(model));
            Directory.Delete(Path.GetDirectoryName(info.FilePathLocal), true);
        }

        [Fact]
        public void FirmwareWithAWrongChecksum_OrAnUnreachableFeed_LeavesNoFirmwareToInstall()
        {
            using var peer = new FeedPeer();
            string good = NewModel(), corrupt = NewModel(), unreachable = NewModel();
            peer.PutFeed("/feed.xml", (good, "2.0", "/fw/good.bin", new byte[] { 1 }, false), (corrupt, "2.0", "/fw/corrupt.bin", new byte[] { 2 }, false));
            peer.Files["/fw/corrupt.bin"] = new byte[] { 3 };   // not what the feed's MD5 tells

            Check(new FeedInfo(good, peer.Url + "feed.xml"), new FeedInfo(corrupt, peer.Url + "feed.xml"), new FeedInfo(unreachable, peer.Url + "none.xml"));

            var manager = FirmwareDownloadManager.Istance;
            Assert.NotNull(manager.GetFirmwareInfo(good).FilePathLocal);
            Assert.True(manager.GetFirmwareInfo(corrupt).IsDownloadFinished);
            Assert.Null(manager.GetFirmwareInfo(corrupt).FilePathLocal);
            Assert.Null(manager.DecryptFirmware(corrupt, FirmwareUpdateType.Standard, false));
            Assert.Null(manager.GetFirmwareInfo(unreachable));
            string root = Path.GetDirectoryName(Path.GetDirectoryName(manager.GetFirmwareInfo(good).FilePathLocal));
            Directory.Delete(Path.Combine(root, good), true);
            Directory.Delete(Path.Combine(root, corrupt), true);
        }
    }
}
