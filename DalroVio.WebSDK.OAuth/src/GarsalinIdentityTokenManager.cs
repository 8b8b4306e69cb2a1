/*
 * Wraps a single GarsalinIdentityClient in a lazily created shared instance, supplies token
 * renewal to BaseOAuthTokenManager, and exposes the client's license, email, landing-page and
 * user-info calls. Each public call reports any exception to the IExceptionHandler resolved from
 * PIoC and returns false or null, so callers never see a throw. GetUserInfo is the one call that
 * also uses the base class's renewal: after a 401 it renews and retries once, or invalidates the
 * tokens.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using DalroVio.Diagnostics.Exceptions;
using DalroVio.Extensions;
using DalroVio.Utilities;
using DalroVio.WebSDK.OAuth.Models;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth;

public sealed class GarsalinIdentityTokenManager : BaseOAuthTokenManager
{
	private const string PRIVACY_POLICY_KEY = "PrivacyPolicy";

	private static GarsalinIdentityTokenManager? m_istance;

	private readonly GarsalinIdentityClient m_oauthClient;

	public string? ClientId { get; set; }

	public static GarsalinIdentityTokenManager Istance
	{
		get
		{
			GarsalinIdentityTokenManager? result;
			// The first read creates the instance and stores it in m_istance; every later read
			// returns that stored instance.
			return (result = m_istance) == null ? (m_istance = new GarsalinIdentityTokenManager()) : result;
		}
	}

	private GarsalinIdentityTokenManager()
	{
		m_oauthClient = new GarsalinIdentityClient();
	}

	/// <summary>
	/// The tuple holds the new login, then the client's internet-failure check, then whether the
	/// server refused the refresh token.
	/// </summary>
	protected override async Task<(Login?, bool, bool)> RenewToken(string refreshToken)
	{
		// A null ClientId is sent as an empty string.
		Login? login = await m_oauthClient.RenewToken(refreshToken, ClientId ?? string.Empty);
		if (login != null)
		{
			return (login, false, false);
		}
		// A 401, 400 or 403 counts as rejected; if LastResponse is null, every comparison is
		// false, so the result is false.
		bool isRejected = m_oauthClient.LastResponse?.StatusCode == HttpStatusCode.Unauthorized || m_oauthClient.LastResponse?.StatusCode == HttpStatusCode.BadRequest || m_oauthClient.LastResponse?.StatusCode == HttpStatusCode.Forbidden;
		return (null, m_oauthClient.HasLastRequestFailedDueToInternetConnection(), isRejected);
	}

	public async Task<bool> AcceptLicense(string type, string sha1)
	{
		try
		{
			return await m_oauthClient.AcceptLicense(type, sha1);
		}
		catch (Exception ex)
		{
			// The exception is reported, not rethrown, and the caller gets false.
			PIoC.Get<IExceptionHandler>().SignalHandledException(ex);
			return false;
		}
	}

	public async Task<Responses.ProjectUserInfo?> CheckRegisteredEmail(string email)
	{
		try
		{
			return await m_oauthClient.CheckEmail(email);
		}
		catch (Exception ex)
		{
			PIoC.Get<IExceptionHandler>().SignalHandledException(ex);
			return null;
		}
	}

	public async Task<System.Collections.Generic.List<LicenseAgreement>?> GetLicenseAgreements(string key = "PrivacyPolicy")
	{
		try
		{
			return await m_oauthClient.GetLicenseAgreements(key);
		}
		catch (Exception ex)
		{
			PIoC.Get<IExceptionHandler>().SignalHandledException(ex);
			return null;
		}
	}

	public async Task<string?> GetLoginLandingPage()
	{
		try
		{
			return await m_oauthClient.GetLoginLandingPage();
		}
		catch (Exception ex)
		{
			PIoC.Get<IExceptionHandler>().SignalHandledException(ex);
			return null;
		}
	}

	public async Task<UserInfo?> GetUserInfo()
	{
		try
		{
			UserInfo? userInfo = await m_oauthClient.GetUserInfo();
			if (userInfo != null)
			{
				return userInfo;
			}
			// Only a 401 leads to a renewal; any other status, or a null LastResponse, returns
			// null straight away.
			if (m_oauthClient.LastResponse?.StatusCode != HttpStatusCode.Unauthorized)
			{
				return null;
			}
			if (!await RenewNow())
			{
				// If renewal fails, the stored tokens are dropped before returning null.
				InvalidateTokens();
				return null;
			}
			// The retry's result is returned as it is, so a second failure is not retried.
			return await m_oauthClient.GetUserInfo();
		}
		catch (Exception ex)
		{
			PIoC.Get<IExceptionHandler>().SignalHandledException(ex);
			return null;
		}
	}
}
