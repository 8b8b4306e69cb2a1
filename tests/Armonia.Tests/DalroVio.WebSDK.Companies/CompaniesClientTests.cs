using Armonia.Tests.WebSDK;
using DalroVio.WebSDK.Companies;
using DalroVio.WebSDK.Companies.Enums;
using Xunit;

namespace Armonia.Tests.WebSDKCompanies
{
    // Requests carry the shared token manager's bearer, so these run with the identity tests, one at a time.
    [Collection("Caliburn IoC")]
    public class CompaniesClientTests
    {
        static LocalPeer CompaniesPeer(Func<PeerRequest, (int, string)> reply)
        {
            var peer = new LocalPeer(reply);
            peer.Redirect(CompaniesClient.Istance); // the companies address is fixed in the code
            return peer;
        }

        [Theory]
        [InlineData("{\"Code\":0,\"Result\":[{\"Role\":5,\"BusinessCompany\":{\"CompanyName\":\"Acme Audio\",\"VAT\":\"IT01\"}}]}", true)]
        [InlineData("{\"Code\":4,\"Message\":\"not allowed\"}", false)]
        public async Task MyCompaniesAreReadFromTheEnvelope(string body, bool found)
        {
            using var peer = CompaniesPeer(_ => (200, body));

            var roles = await CompaniesClient.Istance.GetMyCompanies();

            Assert.Equal("/api/businesscompanyusersroles/getmycompanies", peer.Requests[0].PathAndQuery);
            Assert.StartsWith("Bearer", peer.Requests[0].Headers["Authorization"]);
            if (!found) { Assert.Null(roles); return; }
            var role = Assert.Single(roles);
            Assert.Equal(CompanyRole.Admin | CompanyRole.Publisher, role.Role);
            Assert.Equal(("Acme Audio", "IT01"), (role.BusinessCompany.CompanyName, role.BusinessCompany.VAT));
        }

        [Fact]
        public async Task CompanyNamesAreAskedOnceThenServedFromTheCache()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            var fail = false;
            using var peer = CompaniesPeer(r => fail ? (500, "<html>down</html>")
                : (200, $"{{\"Code\":0,\"Result\":{{\"{(r.Body.Contains(a.ToString()) ? a : b)}\":{{\"CompanyName\":\"{(r.Body.Contains(a.ToString()) ? "Acme" : "Bolt")}\"}}}}}}"));

            Assert.Equal("Acme", (await CompaniesClient.Istance.FindCompanyNamesByIds(a))[a].CompanyName);
            var both = await CompaniesClient.Istance.FindCompanyNamesByIds(a, b);
            Assert.Equal(new[] { "Acme", "Bolt" }, new[] { both[a].CompanyName, both[b].CompanyName });
            Assert.Equal($"[\"{b}\"]", peer.Requests[1].Body);
            Assert.Equal("/api/businesscompany/findnamesbyguid", peer.Requests[1].PathAndQuery);

            fail = true;
            Assert.Single(await CompaniesClient.Istance.FindCompanyNamesByIds(b));
            Assert.Null(await CompaniesClient.Istance.FindCompanyNamesByIds(b, Guid.NewGuid()));
            Assert.Equal(3, peer.Requests.Count);
        }
    }
}
