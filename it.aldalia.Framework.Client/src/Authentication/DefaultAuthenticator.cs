/*
 * An authenticator that always reports success. StartAuthentication queues work on the thread
 * pool, and that work raises Authenticate with a Success result.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace it.aldalia.Framework.Client.Authentication
{
	/// <summary>
	/// Description of DefaultAuthenticator.
	/// </summary>
	public class DefaultAuthenticator:IAuthenticator
	{
        public void StartAuthentication()
        {
            MethodInvoker appInvoker = delegate()
            {
                Thread.Sleep(0);
                // Raised on a thread-pool thread, not on the caller's thread, so handlers that
                // touch controls must marshal back to the UI thread.
                this.Authenticate(this, new AuthenticationEventArgs(AuthenticationResult.Success));
            };

			ThreadPool.QueueUserWorkItem(delegate { appInvoker(); });
        }

        public event EventHandler<AuthenticationEventArgs> Authenticate;


    }
}
