using System.Security.Cryptography;
using DalroVio.Audio.Extensions.XSeriesFwUpdater.Model;
using FirmwareAutoUpdateFeedCommon;
using Xunit;

namespace Armonia.Tests.XSeriesFwUpdater
{
    // The updater loads the feed and downloads each model's firmware, accepted only when its MD5 matches the feed's checksum.
    public class FwDownloadHelperTests : IDisposable
    {
        private readonly string m_Dir = Directory.CreateTempSubdirectory("xfw").FullName;

        public void Dispose() => Directory.Delete(m_Dir, true);

        private FwDownloadHelper NewHelper()
        {
            Directory.CreateDirectory(Path.Combine(m_Dir, "fw"));
            return new FwDownloadHelper(Path.Combine(m_Dir, "feed.xml"), Path.Combine(m_Dir, "fw"));
        }

        private static T Wait<T>(TaskCompletionSource<T> done)
        {
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(10)));
            return done.Task.Result;
        }

        [Fact]
        public void FeedIsFetchedToTheFeedPath()
        {
            var source = Path.Combine(m_Dir, "source-feed.xml");
            File.WriteAllText(source, "<feed/>");
            var helper = NewHelper();
            var done = new TaskCompletionSource<FwDownloadHelper.CheckCompletedEventArgs>();
            helper.CheckCompleted += (s, e) => done.TrySetResult(e);

            helper.CheckUpdateFileAsync(new Uri(source).AbsoluteUri);

            var result = Wait(done);
            Assert.True(result.Success);
            Assert.Equal("<feed/>", File.ReadAllText(helper.FeedDownloadPath));
        }

        // A matching checksum (any letter case in the feed) gives the downloaded file; a wrong one or a missing file fails.
        [Theory]
        [InlineData(true, true)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void FirmwareIsAcceptedOnlyWithItsChecksum(bool exists, bool rightSum)
        {
            var source = Path.Combine(m_Dir, "X4_1.2.bin");
            var bytes = new byte[] { 1, 2, 3, 4, 5 };
            if (exists)
                File.WriteAllBytes(source, bytes);
            var sum = Convert.ToHexString(MD5.HashData(rightSum ? bytes : new byte[] { 9 })).ToLowerInvariant();
            var helper = NewHelper();
            var done = new TaskCompletionSource<FwDownloadHelper.DownloadCompletedEventArgs>();
            helper.DownloadCompleted += (s, e) => done.TrySetResult(e);

            helper.DoDownloadAsync(new List<FwVersionDetails> { new FwVersionDetails { Model = "X4", Version = "1.2", CheckSum = sum, FileUri = new Uri(source).AbsoluteUri } });

            var result = Wait(done);
            Assert.Equal("X4", result.Model);
            Assert.Equal(exists && rightSum, result.Success);
            if (exists)
                Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(m_Dir, "fw", "X4_1.2.bin")));
        }
    }
}
