using System.Net.Http;
using DalroVio.WebSDK;
using Xunit;

namespace Armonia.Tests.WebSDK
{
    public record Item(string Name);

    sealed class RestClient : BaseClient
    {
        public Task<Item> GetItem(string uri) => Get<Item>(uri);
        public Task<Item> TryGetItem(string uri) => TryGet<Item>(uri);
        public Task<bool> Remove(string uri) => Delete(uri);
        public Task<Item> UploadFile(string uri, string path, Dictionary<string, string> data) => TryUpload<Item>(uri, path, data);
    }

    sealed class EnvelopeClient : BaseClient.WithBaseResponse
    {
        public Task<Item> GetItem(string uri) => Get<Item>(uri);
    }

    public class BaseClientTests
    {
        [Fact]
        public async Task GetMapsTheReplyAndDeleteFollowsTheStatus()
        {
            using var peer = new LocalPeer(r => r.Method == "GET" ? (200, "{\"Name\":\"amp\"}") : (404, ""));
            var client = new RestClient();

            Assert.Equal("amp", (await client.GetItem(peer.Url + "items/1")).Name);
            Assert.Equal("application/json", peer.Requests[0].Headers["Accept"]);
            Assert.False(await client.Remove(peer.Url + "items/1"));
            Assert.Equal(404, (int)client.LastResponse!.StatusCode);
        }

        [Theory]
        [InlineData("{\"Code\":0,\"Result\":{\"Name\":\"amp\"}}", "amp")]
        [InlineData("{\"Code\":7,\"Message\":\"denied\",\"Result\":{\"Name\":\"amp\"}}", null)]
        [InlineData("{\"Code\":0,\"Result\":null}", null)]
        public async Task EnvelopeIsUnwrappedOnlyForCodeZeroWithAResult(string body, string expected)
        {
            using var peer = new LocalPeer(_ => (200, body));
            Assert.Equal(expected, (await new EnvelopeClient().GetItem(peer.Url + "x"))?.Name);
        }

        [Fact]
        public async Task TryGetOnARefusedConnectionRecordsTheErrorButNoInternetLoss()
        {
            var client = new RestClient();
            Assert.Null(await client.TryGetItem($"http://127.0.0.1:{LocalPeer.FreePort()}/x"));
            Assert.IsType<HttpRequestException>(client.LastException);
            Assert.Null(client.LastResponse);
            Assert.False(client.HasLastRequestFailedDueToInternetConnection());
        }

        [Fact]
        public async Task UploadSendsTheFileAndNonNullFieldsAsMultipart()
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "p.paw4");
            File.WriteAllText(path, "PROJECTDATA");
            using var peer = new LocalPeer(_ => (200, "{\"Name\":\"v1\"}"));

            var result = await new RestClient().UploadFile(peer.Url + "up", path, new() { ["VersionName"] = "first", ["Notes"] = null });

            Assert.Equal("v1", result.Name);
            var body = peer.Requests[0].Body;
            Assert.Contains("name=FILE; filename=p.paw4", body);
            Assert.Contains("PROJECTDATA", body);
            Assert.Contains("name=VersionName", body);
            Assert.DoesNotContain("name=Notes", body);
            using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { } // the upload closed its stream
        }

        [Fact]
        public async Task PlacesSearchSendsCamelCaseQueryFieldMaskAndOneKey()
        {
            using var peer = new LocalPeer(_ => (200, "{\"places\":[{\"formattedAddress\":\"Via Roma 1\",\"location\":{\"latitude\":45.5,\"longitude\":9.25},\"displayName\":{\"text\":\"Teatro\",\"languageCode\":\"it\"},\"businessStatus\":\"OPERATIONAL\"}]}"));
            var maps = GoogleMapsApiClient.Instance;
            peer.Redirect(maps);
            maps.SetApiKey("k1");
            maps.SetApiKey("k2");

            var place = Assert.Single(await maps.SearchText("teatro"));

            var req = peer.Requests[0];
            Assert.Equal("/v1/places:searchText", req.PathAndQuery);
            Assert.Equal("{\"textQuery\":\"teatro\"}", req.Body);
            Assert.Equal("k2", req.Headers["X-Goog-Api-Key"]);
            Assert.StartsWith("places.formattedAddress", req.Headers["X-Goog-FieldMask"]);
            Assert.Equal(("Teatro", 9.25), (place.DisplayName.Text, place.Location.Longitude));
        }
    }
}
