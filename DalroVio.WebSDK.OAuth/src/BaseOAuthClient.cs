/*
 * Adds a Bearer Authorization header to the requests these clients prepare, in both the plain
 * client and its WithBaseResponse variant. The base preparation runs first, and the token is then
 * read from GarsalinIdentityTokenManager.Istance at that moment, so a renewed token is picked up.
 */
using System.Net.Http.Headers;

namespace DalroVio.WebSDK.OAuth
{
    public abstract class BaseOAuthClient : BaseClient
    {
        protected override void PrepareRequestMessage(HttpRequestMessage request)
        {
            base.PrepareRequestMessage(request);

            request.Headers.Authorization = AuthenticationHeaderValue.Parse($"Bearer {GarsalinIdentityTokenManager.Istance.Token}");
        }

        public abstract class WithBaseResponse : BaseClient.WithBaseResponse
        {
            protected override void PrepareRequestMessage(HttpRequestMessage request)
            {
                base.PrepareRequestMessage(request);

                request.Headers.Authorization = AuthenticationHeaderValue.Parse($"Bearer {GarsalinIdentityTokenManager.Istance.Token}");
            }
        }
    }
}
