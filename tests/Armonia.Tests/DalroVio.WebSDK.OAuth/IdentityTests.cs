using System.Net.Http;
using System.Reflection;
using Armonia.Tests.WebSDK;
using DalroVio.WebSDK;
using DalroVio.WebSDK.OAuth;
using DalroVio.WebSDK.OAuth.Responses;
using Xunit;

namespace Armonia.Tests.WebSDKOAuth
{
    // The token manager is one per process: every test that uses it runs in this collection, one at a time.
    [Collection("Caliburn IoC")]
    public class IdentityTests
    {
        const string NewTokens = "{\"access_token\":\"A2\",\"refresh_token\":\"R2\",\"expires_in\":3600}";
        static readonly GarsalinIdentityTokenManager Tokens = GarsalinIdentityTokenManager.Istance;

        /// <summary>The identity service's address is fixed in the code, so its client is sent to the peer.</summary>
        internal static LocalPeer IdentityPeer(Func<PeerRequest, (int, string)> reply)
        {
            var peer = new LocalPeer(reply);
            peer.Redirect((BaseClient)typeof(GarsalinIdentityTokenManager)
                .GetField("m_oauthClient", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(Tokens)!);
            Tokens.InvalidateTokens();
            Tokens.ClientId = "armonia";
            return peer;
        }

        [Fact]
        public async Task RenewalPostsTheRefreshGrantAndKeepsTheNewTokens()
        {
            using var peer = IdentityPeer(_ => (200, NewTokens));
            var renewed = 0;
            EventHandler counter = (_, _) => renewed++;
            Tokens.RefreshTokenRenewed += counter;

            Assert.True(await Tokens.UpdateRefreshToken("R1"));

            Tokens.RefreshTokenRenewed -= counter;
            Assert.Equal(("A2", "R2", 1), (Tokens.Token, Tokens.RefreshToken, renewed));
            Assert.Equal("/oauth/token", peer.Requests[0].PathAndQuery);
            Assert.Equal("refresh_token=R1&grant_type=refresh_token&client_id=armonia", peer.Requests[0].Body);
            Tokens.InvalidateTokens();
        }

        [Theory]
        [InlineData(400, false, null)]
        [InlineData(403, false, null)]
        [InlineData(503, true, "--OFFLINE--")]
        public async Task ARejectedRefreshEndsTheSessionAServerFaultKeepsItOffline(int status, bool kept, string token)
        {
            using var peer = IdentityPeer(_ => (status, ""));

            Assert.Equal(kept, await Tokens.UpdateRefreshToken("R1"));
            Assert.Equal(token, Tokens.Token);
            Tokens.InvalidateTokens();
        }

        [Fact]
        public async Task UserInfoRefusedWithAnExpiredTokenIsAskedAgainAfterOneRenewal()
        {
            using var peer = IdentityPeer(r => r.PathAndQuery == "/oauth/token" ? (200, NewTokens)
                : r.Headers["Authorization"] == "Bearer A2"
                    ? (200, "{\"UserName\":\"ann@example.org\",\"Id\":\"u1\",\"Claims\":[{\"ClaimType\":\"FLEXA\",\"ClaimValue\":\"exportsnapshot\"}]}")
                    : (401, ""));
            Tokens.UpdateToken(new DalroVio.WebSDK.OAuth.Responses.Login { access_token = "A1", refresh_token = "R1", expires_in = 3600 });

            var user = await Tokens.GetUserInfo();

            Assert.Equal(("ann@example.org", "u1"), (user.UserName, user.Id));
            Assert.True(user.HasClaim("flexa", "EXPORTSNAPSHOT"));
            Assert.Equal(new[] { "/api/account/getuserinfo", "/oauth/token", "/api/account/getuserinfo" }, peer.Requests.Select(r => r.PathAndQuery));
            Assert.Equal("Bearer A1", peer.Requests[0].Headers["Authorization"]);
            Tokens.InvalidateTokens();
        }

        [Theory]
        [InlineData(200, "", true)]
        [InlineData(400, "{\"message\":\"unknown hash\"}", false)]
        public async Task PrivacyAcceptanceCountsOnlyWhenTheServiceAnswersSuccess(int status, string body, bool accepted)
        {
            using var peer = IdentityPeer(_ => (status, body));

            Assert.Equal(accepted, await Tokens.AcceptLicense("PrivacyPolicy", "5ba93c"));
            Assert.Equal("/api/licenseagreement/accept", peer.Requests[0].PathAndQuery);
            Assert.Equal("{\"Type\":\"PrivacyPolicy\",\"Hash\":\"5ba93c\"}", peer.Requests[0].Body);
        }

        [Fact]
        public async Task SignInCallbackAnswersOnlyACompleteTokenPair()
        {
            using var peer = IdentityPeer(_ => (200, "<p>Signed in</p>"));
            var port = LocalPeer.FreePort();
            using var login = new GarsalinIdentityWebLogin(port, "armonia");
            using var browser = new HttpClient { BaseAddress = new Uri($"http://localhost:{port}/") };

            Assert.Equal(404, (int)(await browser.GetAsync("other")).StatusCode);
            Assert.Equal(500, (int)(await browser.GetAsync("signin?token=A1")).StatusCode);
            var ok = await browser.GetAsync("signin?token=A1&refreshToken=R1&expiresIn=60");
            Assert.Equal("<p>Signed in</p>", await ok.Content.ReadAsStringAsync());
            Assert.Equal("/login/static/successfull-login.html", peer.Requests.Single().PathAndQuery);
        }
    }
}
