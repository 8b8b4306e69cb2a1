/*
 * Wraps the identity service's HTTP endpoints. It covers the password and refresh-token grants
 * against the token endpoint, plus account checks, user info, license agreements and the login
 * landing page. Because it derives from BaseOAuthClient, the requests it prepares carry the
 * current bearer token from GarsalinIdentityTokenManager.Istance. Request bodies are built as
 * string dictionaries: AcceptLicense serializes its body as JSON, and CheckEmail passes its body
 * to TryPost. Token requests go through TrySendForm, and both grant methods return a Login
 * response that the token manager consumes.
 */
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using DalroVio.WebSDK.OAuth.Models;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth
{
    internal class GarsalinIdentityClient : BaseOAuthClient
    {
        private const string ACCEPT_POLICY_ENDPOINT = "https://identity.example/api/licenseagreement/accept";
        private const string IDENTITY_ENDPOINT = "https://identity.example";
        private const string LOGIN_ENDPOINT = "https://identity.example/oauth/token";
        private const string GARSALIN_LICENSE_AGREEMENTS_ENDPOINT = "https://identity.example/api/licenseagreement/get/{0}";
        private const string GARSALIN_PROJECTUSERINFO_ENDPOINT = "https://identity.example/api/account/checkusername";
        private const string GARSALIN_USERINFO_ENDPOINT = "https://identity.example/api/account/getuserinfo";
        private const string GARSALIN_GET_LANDING_PAGE_ENDPOINT = "https://identity.example/login/static/successfull-login.html";

        /// <summary>
        /// True only when the service answered with a success status.
        /// </summary>
        public async Task<bool> AcceptLicense(string type, string sha1)
        {
            // Serialized with the base class's JsonSettings into a UTF-8 JSON body, with the
            // service receiving the keys Type and Hash.
            var body = new Dictionary<string, string>
            {
                { "Type", type },
                { "Hash", sha1 }
            };
            var response = await Send(ACCEPT_POLICY_ENDPOINT, HttpMethod.Post, new StringContent(JsonConvert.SerializeObject(body, JsonSettings), Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Sends the address in the username field and returns the ProjectUserInfo that TryPost
        /// yields.
        /// </summary>
        public async Task<Responses.ProjectUserInfo> CheckEmail(string email)
        {
            var body = new Dictionary<string, string>
            {
                { "username", email }
            };

            return await TryPost<Responses.ProjectUserInfo>(GARSALIN_PROJECTUSERINFO_ENDPOINT, body);
        }

        public async Task<List<LicenseAgreement>> GetLicenseAgreements(string key)
        {
            // The key fills the {0} slot, which is the last path segment; for example, the login
            // manager passes "PrivacyPolicy".
            return await Get<List<LicenseAgreement>>(string.Format(GARSALIN_LICENSE_AGREEMENTS_ENDPOINT, key));
        }

        public async Task<UserInfo?> GetUserInfo()
        {
            var userInfo = await Get<UserInfo>(GARSALIN_USERINFO_ENDPOINT);

            return userInfo;
        }

        public async Task<string> GetLoginLandingPage()
        {
            // Asks for text/html, and the request is disposed when the method returns.
            using var request = new HttpRequestMessage(HttpMethod.Get, GARSALIN_GET_LANDING_PAGE_ENDPOINT);
            {
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("text/html"));

                var responseMsg = await Send(request, CancellationToken.None);
                if (!responseMsg.IsSuccessStatusCode)
                {
                    // A non-success status gives null instead of an exception, so callers must
                    // handle a missing page.
                    return null;
                }

                return await responseMsg.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// Password grant: the username, the password and the client id go to the token endpoint in
        /// a single request.
        /// </summary>
        public async Task<Login> Login(string username, string password, string clientId)
        {
            var body = new Dictionary<string, string>
            {
                { "username", username },
                { "password", password },
                { "grant_type", "password" },
                { "client_id", clientId }
            };

            return await TrySendForm<Login>(LOGIN_ENDPOINT, body);
        }

        public async Task<Login> RenewToken(string refreshToken, string clientId)
        {
            // Refresh-token grant on the same endpoint as Login, with the refresh token in place
            // of the credentials.
            var body = new Dictionary<string, string>
            {
                { "refresh_token", refreshToken },
                { "grant_type", "refresh_token" },
                { "client_id", clientId }
            };

            return await TrySendForm<Login>(LOGIN_ENDPOINT, body);
        }
    }
}
