namespace DalroVio.Security
{
	/// <summary>
	/// Outcome of a credentials and rights check.
	/// </summary>
	public enum enAuthorizationResult
	{
		Authorized,
		AuthorizationGranted = Authorized,
		AUTH_OK = Authorized,
		NotAuthorized,
		InvalidLogin,
	}
}
