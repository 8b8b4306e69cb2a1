using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using DalroVio.AutoUpdate;
using DalroVio.AutoUpdate.Delegates;
using DalroVio.AutoUpdate.Enums;
using DalroVio.AutoUpdate.Event;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.Versioning;
using Xunit;

namespace Armonia.Tests.AutoUpdate
{
    [Collection("Application version")]
    public class AutoUpdateTests
    {
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Serves <paramref name="body"/> on 127.0.0.1 (the reachability probe, then the download) and returns the URL.</summary>
        private static string ServeOnce(byte[] body)
        {
            var prefix = $"http://127.0.0.1:{FreePort()}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            _ = Task.Run(async () =>
            {
                HttpListenerContext context;
                do
                {
                    context = await listener.GetContextAsync();
                    context.Response.ContentLength64 = body.Length;
                    if (context.Request.HttpMethod != "HEAD")
                        await context.Response.OutputStream.WriteAsync(body);
                    context.Response.Close();
                } while (context.Request.HttpMethod == "HEAD");
                listener.Stop();
            });
            return prefix + "setup.deb";
        }

        private static DownloadCompletedEventArgs Download(VersionDetails version)
        {
            var manager = new AutoUpdaterDownloadManager();
            var done = new TaskCompletionSource<DownloadCompletedEventArgs>();
            manager.DownloadCompleted += (s, e) => done.TrySetResult(e);
            manager.DoDownloadAsync(version);
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(20)));
            return done.Task.Result;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Download_KeepsTheInstaller_OnlyWhenItsChecksumMatches(bool rightChecksum)
        {
            var body = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7)).ToArray();
            var version = new VersionDetails
            {
                Version = "9." + Guid.NewGuid().GetHashCode().ToString("X"),
                FileUri = ServeOnce(body),
                CheckSum = rightChecksum ? Convert.ToHexString(MD5.HashData(body)) : "00",
            };

            var result = Download(version);

            Assert.Equal(rightChecksum, result.Success);
            if (rightChecksum)
                Assert.Equal(body, File.ReadAllBytes(result.FilePath));
            else
                Assert.Equal(string.Empty, result.FilePath);
        }

        [Fact]
        public void VersionsFile_RoundTrips()
        {
            var path = Path.GetTempFileName();
            VersionDetails.Serialize(new List<VersionDetails> { new() { Version = "3.1.2", IsBad = true, Description = "notes" } }, path);

            var read = Assert.Single(VersionDetails.GetFromFile(path));
            File.Delete(path);

            Assert.True(read.IsBad);
            Assert.Equal(new Version(3, 1, 2), read.ToVersion());
            Assert.Equal("notes", read.Description);
        }

        private sealed class TestFeedManager : AutoUpdaterFeedManager
        {
            public string FeedUrl;
            public string SkipFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".skip");
            protected override bool SupportsPublicBeta => false;
            protected override string GetAlphaFeedUrlFormat() => FeedUrl;
            protected override string GetBetaFeedUrlFormat() => FeedUrl;
            protected override string GetPublicBetaFeedUrlFormat() => FeedUrl;
            protected override string GetRcFeedUrlFormat() => FeedUrl;
            protected override string GetOfficialFeedUrlFormat() => FeedUrl;
            protected override string GetLastSkippedVersionFile() => SkipFile;
        }

        [Fact]
        public void FeedCheck_OfAnUnreachableServer_Fails_AndAForcedCheckForgetsTheSkippedVersion()
        {
            var feed = new TestFeedManager { FeedUrl = $"http://127.0.0.1:{FreePort()}/feed_{{platform}}.xml" };
            feed.SkipVersion("4.0.0");
            Assert.Equal("4.0.0", feed.GetSkippedVersion()?.Trim());
            var done = new TaskCompletionSource<CheckCompletedEventArgs>();
            feed.CheckCompleted += (s, e) => done.TrySetResult(e);

            feed.CheckUpdateAsync(force: true);

            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(20)));
            Assert.False(done.Task.Result.Success);
            Assert.Null(feed.GetSkippedVersion());
            Assert.False(feed.IsChecking);
        }

        private sealed class FakeFeed : IAutoUpdaterFeedManager
        {
            public string Skipped;
            public event CheckCanceledHandler CheckCanceled;
            public event CheckCompletedHandler CheckCompleted;
            public event CheckStartingHandler CheckStarting;
            public bool IsChecking => false;
            public void CheckUpdateAsync(bool force) => CheckCompleted?.Invoke(this, new CheckCompletedEventArgs(true, true, force, Versions));
            public string GetSkippedVersion() => Skipped + Environment.NewLine;
            public void SkipVersion(string version) => Skipped = version;
            public List<VersionDetails> Versions = new();
        }

        [Theory]
        [InlineData(false, new[] { 3, 2 })]
        [InlineData(true, new[] { 4, 3, 2 })]
        public void Updater_OffersNewerVersions_NotBadOnes_NorTheSkippedOne(bool force, int[] expected)
        {
            var major = VersionHandler.Version.Major;
            string v(int plus) => $"{major + plus}.0";
            var feed = new FakeFeed { Skipped = v(4) };
            feed.Versions.AddRange(new[] { v(2), v(0), v(4), v(3), v(5) }.Select(x => new VersionDetails { Version = x, IsBad = x == v(5) }));
            var updater = new AutoUpdater(feed, new AutoUpdaterDownloadManager());
            var offered = 0;
            updater.UpdatesAvailable += (s, e) => offered++;

            updater.CheckForUpdates(force);

            Assert.Equal(1, offered);
            Assert.Equal(AutoUpdaterStatus.Idle, updater.Status);
            Assert.Equal(expected.Select(v), updater.NewVersions.Select(x => x.Version));
        }
    }
}
