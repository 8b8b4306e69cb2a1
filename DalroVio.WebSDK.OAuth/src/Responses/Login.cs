/*
 * Token result with the access token, refresh token, lifetime and type; GarsalinIdentityWebLogin
 * fills it from the callback query and leaves token_type null.
 */
namespace DalroVio.WebSDK.OAuth.Responses;

public class Login
{
	public string? access_token { get; set; }

	public int expires_in { get; set; }

	public string? refresh_token { get; set; }

	public string? token_type { get; set; }
}
