using System;
using DalroVio.WebSDK.OAuth.Models;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth.Interfaces;

/// <summary>
/// The sign-in session of the application: the logged user and the login and logout events.
/// </summary>
public interface ILoginManager
{
	event EventHandler LoginCanceled;

	event EventHandler LoginFailed;

	event EventHandler LoginStarted;

	event EventHandler<UserInfo> LoginSucceeded;

	event EventHandler LogoutFailed;

	event EventHandler LogoutStarted;

	event EventHandler LogoutSucceeded;

	event EventHandler<UserMustAcceptPrivacyPolicyInfoEventArgs> MustAcceptPrivacyPolicy;

	bool IsLoggingIn { get; }

	/// <summary>
	/// Null while nobody is logged in.
	/// </summary>
	UserInfo? LoggedUserInfo { get; }
}
