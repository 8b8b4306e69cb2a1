using System;

namespace it.aldalia.Framework.Client.Authentication
{
	/// <summary>
	/// Outcome of an authentication, carried by IAuthenticator.Authenticate.
	/// </summary>
	public class AuthenticationEventArgs : EventArgs
	{
		private AuthenticationResult result;

		public AuthenticationEventArgs(AuthenticationResult result)
		{
			this.result = result;
		}

		public AuthenticationResult Result
		{
			get { return result; }
		}
	}
}
