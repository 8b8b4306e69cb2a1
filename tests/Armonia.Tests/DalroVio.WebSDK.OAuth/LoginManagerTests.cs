using DalroVio.WebSDK.OAuth;
using DalroVio.WebSDK.OAuth.Models;
using DalroVio.WebSDK.OAuth.Responses;
using Xunit;

namespace Armonia.Tests.WebSDKOAuth
{
    [Collection("Caliburn IoC")]
    public class LoginManagerTests
    {
        const string User = "{\"UserName\":\"ann@example.org\",\"Id\":\"u1\",\"Claims\":[{\"ClaimType\":\"FLEXA\",\"ClaimValue\":\"exportsnapshot\"}]}";

        // The program derives its own login manager; the session files are written the manager's way.
        sealed class Manager : GarsalinIdentityLoginManager
        {
            public readonly string Dir;
            public Manager(string dir) : base("armonia", dir, 0) => Dir = dir;
            public string this[string file]
            {
                get => GetFileContentDecrypted(Path.Combine(Dir, file));
                set => SetFileContentCrypt(Path.Combine(Dir, file), value);
            }
        }

        static Manager StoredSession()
        {
            var m = new Manager(Directory.CreateTempSubdirectory().FullName);
            m[".refreshtoken"] = "R1";
            m[".userinfo"] = "{\"UserName\":\"old\"}";
            return m;
        }

        static Func<Armonia.Tests.WebSDK.PeerRequest, (int, string)> Identity(int tokenStatus) => r => r.PathAndQuery switch
        {
            "/oauth/token" => (tokenStatus, tokenStatus == 200 ? "{\"access_token\":\"A2\",\"refresh_token\":\"R2\",\"expires_in\":3600}" : ""),
            "/api/account/getuserinfo" => (200, User),
            _ => (200, "[{\"Sha1\":\"5ba93c\",\"Type\":\"PrivacyPolicy\"}]"),
        };

        [Fact]
        public async Task SilentSignInRenewsTheStoredSession_AndAsksForTheNewPrivacyPolicy()
        {
            using var peer = IdentityTests.IdentityPeer(Identity(200));
            var m = StoredSession();
            UserInfo signedIn = null;
            UserMustAcceptPrivacyPolicyInfoEventArgs policy = null;
            m.LoginSucceeded += (_, u) => signedIn = u;
            m.MustAcceptPrivacyPolicy += (_, e) => policy = e;

            await m.Login(false, CancellationToken.None);

            Assert.Equal("ann@example.org", signedIn?.UserName);
            Assert.Equal("refresh_token=R1&grant_type=refresh_token&client_id=armonia", peer.Requests[0].Body);
            Assert.Equal("R2", m[".refreshtoken"]);
            Assert.Contains("ann@example.org", m[".userinfo"]);
            Assert.True(policy.MustAccept);
            Assert.Equal("5ba93c", policy.Licenses.Single().Sha1);
            GarsalinIdentityTokenManager.Istance.InvalidateTokens();
        }

        [Theory]
        [InlineData(400, "exportsnapshot")]
        [InlineData(200, "betaraisedcosine")]
        public async Task SilentSignInIsRefused_WhenTheRefreshIsRejectedOrARuleFails(int tokenStatus, string requiredClaim)
        {
            using var peer = IdentityTests.IdentityPeer(Identity(tokenStatus));
            var m = StoredSession();
            var rule = new HasClaimValidationRule("flexa", requiredClaim);
            m.AddUserValidationRule(rule);
            EventArgs failed = null;
            m.LoginFailed += (_, e) => failed = e;

            await m.Login(false, CancellationToken.None);

            Assert.Null(m.LoggedUserInfo);
            Assert.Null(GarsalinIdentityTokenManager.Istance.Token);
            if (tokenStatus == 400)
                Assert.False(File.Exists(Path.Combine(m.Dir, ".refreshtoken")));
            else
                Assert.Same(rule, Assert.IsType<FailedUserValidationsEventArgs>(failed).FailedValidations.Single());
            Assert.NotNull(failed);
        }
    }
}
