using System.Reflection;
using Armonia.Tests.WebSDK;
using DalroVio.WebSDK.CloudProjects;
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.CloudProjects.Models.Requests;
using Xunit;

namespace Armonia.Tests.WebSDKCloudProjects
{
    [Collection("Caliburn IoC")]
    public class CloudProjectsClientTests
    {
        // CurrentApi is the clients' base-address setting; its Api is built on the peer's address.
        static T ApiOn<T>(LocalPeer peer, string service) =>
            (T)Activator.CreateInstance(typeof(T), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { peer.Url + "api/" + service + "/" }, null);

        static CloudProjectsClient Projects(LocalPeer peer)
        {
            CloudProjectsClient.Istance.CurrentApi = ApiOn<CloudProjectsClient.Api>(peer, "cloudprojects");
            return CloudProjectsClient.Istance;
        }

        [Fact]
        public async Task FolderTreeIsMappedAndSearchedDepthFirst()
        {
            Guid user = Guid.NewGuid(), v1 = Guid.NewGuid(), v2 = Guid.NewGuid(), v3 = Guid.NewGuid();
            using var peer = new LocalPeer(_ => (200, $$"""
                {"ActualFolder":{"Name":"root"},
                 "Projects":[{"ActualProject":{"Name":"Arena"},"Versions":[{"Id":"{{v1}}","VersionFileFormat":1}]}],
                 "Folders":[{"ActualFolder":{"Name":"tour"},"Projects":[{"ActualProject":{"Name":"Club"},
                   "Versions":[{"Id":"{{v2}}"},{"Id":"{{v3}}"}],"ShareInfos":[{"UserId":"{{user}}","Role":1,"Accepted":true}]}]}]}
                """));

            var tree = await Projects(peer).GetFoldersTree();

            Assert.Equal("/api/cloudprojects/folders/folders/tree", peer.Requests[0].PathAndQuery);
            Assert.Equal(new[] { "Arena", "Club" }, tree.GetAllProjects().Select(p => p.ActualProject.Name));
            Assert.Equal(ProjectVersionFileFormat.Paw4, tree.Projects[0].Versions[0].VersionFileFormat);
            Assert.Equal(SharedRole.Editor, tree.FindShareInfo(user).Role);
            Assert.Null(tree.FindShareInfo(Guid.NewGuid()));
            tree.RemoveProjectVersion(v1);
            tree.RemoveProjectVersion(v2);
            Assert.Empty(tree.Projects);
            Assert.Equal(v3, tree.GetAllProjects().Single().Versions.Single().Id);
        }

        [Theory]
        [InlineData(true, 200, "?permanent=true", true)]
        [InlineData(false, 404, "", false)]
        public async Task DeleteProjectAddsThePermanentFlagAndFollowsTheStatus(bool permanent, int status, string query, bool deleted)
        {
            var id = Guid.NewGuid();
            using var peer = new LocalPeer(_ => (status, ""));

            Assert.Equal(deleted, await Projects(peer).DeleteProject(id, permanent));
            Assert.Equal(("DELETE", $"/api/cloudprojects/projects/project/{id}{query}"), (peer.Requests[0].Method, peer.Requests[0].PathAndQuery));
        }

        [Fact]
        public async Task SavingAVersionUploadsTheFileWithTheForm()
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "arena.paw4");
            File.WriteAllText(path, "PAW4DATA");
            using var peer = new LocalPeer(_ => (200, "{\"Name\":\"night\",\"IsAutoSave\":true,\"Project\":{\"Name\":\"Arena\"}}"));

            var version = await Projects(peer).SaveVersions(new SaveVersionRequest { FilePath = path, ProjectName = "Arena", VersionName = "night", VersionFileFormat = ProjectVersionFileFormat.Paw4 });

            Assert.Equal(("night", "Arena"), (version.Name, version.Project.Name));
            var body = peer.Requests[0].Body;
            Assert.Equal("/api/cloudprojects/projectversions/version", peer.Requests[0].PathAndQuery);
            Assert.Contains("filename=arena.paw4", body);
            Assert.Contains("PAW4DATA", body);
            Assert.Contains("name=VersionName\r\n\r\nnight\r\n", body);
        }

        [Fact]
        public async Task RemovingSiteDevicesPostsTheListAndReadsTheirStatus()
        {
            var site = Guid.NewGuid();
            var down = false;
            using var peer = new LocalPeer(_ => down ? (502, "<html>bad gateway</html>") : (200, "{\"Devices\":[{\"Model\":\"X4\",\"Serial\":\"S1\",\"Status\":2060}]}"));
            var platform = new CloudPlatformClient { CurrentApi = ApiOn<CloudPlatformClient.Api>(peer, "cloudplatform") };

            var response = await platform.RemoveDevicesFromSite(site, ("X4", "S1"));

            Assert.Equal($"/api/cloudplatform/sites/{site}/deletedevices", peer.Requests[0].PathAndQuery);
            Assert.Equal("{\"Devices\":[{\"Model\":\"X4\",\"Serial\":\"S1\"}]}", peer.Requests[0].Body);
            Assert.Equal((int)SummaryStatus.Offline, response.Devices.Single().Status);
            down = true;
            Assert.Null(await platform.RemoveDevicesFromSite(site, ("X4", "S1")));
            Assert.NotNull(platform.LastException);
        }
    }
}
