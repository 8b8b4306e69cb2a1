/*
 * Authenticator contract with a StartAuthentication method and an Authenticate event carrying
 * AuthenticationEventArgs.
 */
using System;

namespace it.aldalia.Framework.Client.Authentication
{
	public interface IAuthenticator
	{
		event EventHandler<AuthenticationEventArgs> Authenticate;
		void StartAuthentication();
	}
}
