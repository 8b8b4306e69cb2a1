/*
 * Builds the identity login URL, whose return address is the local listener endpoint with token
 * placeholders, reads the token values back from the listener's callback query, and answers the
 * browser with an HTML page. That page is fetched once through the GarsalinIdentityTokenManager
 * singleton and cached in a static field shared by all instances.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth;

public class GarsalinIdentityWebLogin : BaseOAuthWebLogin
{
	private static string? m_cachedLoginSucceededPage;

	private readonly string m_clientId;

	public bool SkipCookie { get; set; }

	public GarsalinIdentityWebLogin(int port, string clientId)
		: base(port)
	{
		// A null or empty client id throws before the base listener state is used.
		if (string.IsNullOrEmpty(clientId))
		{
			throw new ArgumentException("Client id must be provided", "clientId");
		}
		m_clientId = clientId;
	}

	protected override string GetLoginUrl(string listenerLoginEndpoint)
	{
		// The whole return URL is escaped, so its own ? and & stay inside the returnUrl parameter.
		// Its query names match the ones ParseLoginResult reads.
		string returnUrl = Uri.EscapeDataString(listenerLoginEndpoint + "?token={{token}}&refreshToken={{refresh}}&expiresIn={{exp}}");
		// When SkipCookie is false, nothing is added, e.g. "...login?clientId=abc&returnUrl=...".
		string skipCookieQuery = (SkipCookie ? "&skipcookie=true" : "");
		return $"https://identity.example/login/#/en/login?clientId={m_clientId}{skipCookieQuery}&returnUrl={returnUrl}";
	}

	protected override Task<Login?> ParseLoginResult(HttpListenerRequest request)
	{
		string token = request.QueryString.Get("token");
		string refreshToken = request.QueryString.Get("refreshToken");
		string expiresInText = request.QueryString.Get("expiresIn");
		// A missing token or refresh token gives a null login.
		if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(refreshToken))
		{
			return Task.FromResult<Login?>(null);
		}
		if (!int.TryParse(expiresInText, out var expiresIn))
		{
			// A missing or unparsable expiresIn becomes 10; for example, "3600" stays 3600, while
			// "abc" gives 10.
			expiresIn = 10;
		}
		return Task.FromResult<Login?>(new Login
		{
			access_token = token,
			refresh_token = refreshToken,
			expires_in = expiresIn
		});
	}

	protected override async Task PrepareSuccessfulResponse(HttpListenerResponse response, CancellationToken cancellationToken)
	{
		string page;
		// Only a non-blank landing page is cached, so after the fallback text is used, the next
		// login tries the fetch again.
		if (!string.IsNullOrWhiteSpace(m_cachedLoginSucceededPage))
		{
			page = m_cachedLoginSucceededPage;
		}
		else
		{
			string? loginLandingPage = await GarsalinIdentityTokenManager.Istance.GetLoginLandingPage();
			if (string.IsNullOrWhiteSpace(loginLandingPage))
			{
				page = "Login succeeded! You can close this page now";
			}
			else
			{
				m_cachedLoginSucceededPage = loginLandingPage;
				page = loginLandingPage;
			}
		}
		byte[] bytes = Encoding.UTF8.GetBytes(page);
		response.ContentType = "text/html";
		response.ContentEncoding = Encoding.UTF8;
		// The length is the UTF-8 byte count, not the string length, because non-ASCII characters
		// take more than one byte.
		response.ContentLength64 = bytes.Length;
		await response.OutputStream.WriteAsync(bytes, cancellationToken);
	}
}
