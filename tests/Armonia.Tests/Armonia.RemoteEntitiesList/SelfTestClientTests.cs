using System.IO;
using Armonia.RemoteEntitiesList.Services;
using Xunit;

namespace Armonia.Tests.RemoteEntitiesList
{
    public class SelfTestClientTests
    {
        // Self-test upload: a result file that cannot be read fails the upload (false) without
        // reaching the service, so the plug-in keeps the file for a later run.
        [Fact]
        public void Upload_MissingResultFile_ReturnsFalseAndRecordsTheError()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");

            var client = SelfTestClient.Instance;

            Assert.False(client.Upload(path).GetAwaiter().GetResult());
            Assert.IsType<FileNotFoundException>(client.LastException);
            Assert.Same(client, SelfTestClient.Instance);
        }
    }
}
