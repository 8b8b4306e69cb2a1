using DalroVio.WebSDK.PackageManager;
using Xunit;

namespace Armonia.Tests.WebSDK
{
    [Collection("Application version")]
    public class PackagesClientTests
    {
        [Fact]
        public async Task VersionsAreFoundByPackageAndTheChosenOneIsDownloaded()
        {
            var id = Guid.NewGuid();
            using var peer = new LocalPeer(r => r.PathAndQuery.StartsWith("/api/packages/")
                ? (200, "[{\"PackageVersionId\":\"" + id + "\",\"Version\":\"2.1.0.0\"}]")
                : r.PathAndQuery == $"/api/versions/{id}/download" ? (200, "PACKAGE") : (404, "missing"));
            var client = PackagesClient.Istance;
            peer.Redirect(client);

            var versions = await client.FindVersionsByPackage("audio pack", new Version(2, 0), new Version(4, 5, 0, 0));
            var file = await client.DownloadVersion(versions.Single().PackageVersionId);

            Assert.Equal("/api/packages/audio%20pack/versions?minVersion=2.0&clientVersion=4.5.0.0", peer.Requests[0].PathAndQuery);
            Assert.Equal(new Version(2, 1, 0, 0), versions[0].Version);
            Assert.Equal("PACKAGE", File.ReadAllText(file));
            Assert.Null(await client.DownloadVersion(Guid.NewGuid())); // a refused download is no package
        }
    }
}
