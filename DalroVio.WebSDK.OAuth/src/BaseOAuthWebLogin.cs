/*
 * Runs a browser-based sign-in through a local HTTP listener on localhost. The constructor starts
 * the listener and a background loop that answers requests. A request to /signin is parsed by the
 * subclass and its result stored, and on success the waiting caller is released through an
 * AutoResetEvent; any other path gets 404. Login opens the subclass's login URL, built around the
 * /signin address, and then blocks the calling thread until the sign-in arrives, the caller
 * cancels, the object is disposed or ten minutes pass.
 */
using System.Net;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Utilities;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth
{
    public abstract class BaseOAuthWebLogin : DisposableBase
    {
        private readonly HttpListener m_listener;
        private readonly string m_listenerLoginEndpoint;
        private readonly CancellationTokenSource m_listenerTaskCancelSrc;
        /// <summary>
        /// Set once for each successful /signin, and reset automatically when Login's WaitAny
        /// consumes it.
        /// </summary>
        private readonly AutoResetEvent m_loginWaiter;
        /// <summary>
        /// Result of the last /signin parse, which is null after a failed parse; Login reads it
        /// after the waiter is signaled.
        /// </summary>
        private Login? m_lastLoginResult;

        protected BaseOAuthWebLogin(int port)
        {
            // Address the subclass builds into its login URL; the listener prefix below covers it
            // and every other path on the port.
            m_listenerLoginEndpoint = $"http://localhost:{port}/signin";

            m_listener = new();
            m_listener.Prefixes.Add($"http://localhost:{port}/");

            m_loginWaiter = new AutoResetEvent(false);
            m_listenerTaskCancelSrc = new CancellationTokenSource();

            m_listener.Start();

            // The loop runs on a pool thread and is not awaited. The same token's WaitHandle is
            // the third wake-up source in Login.
            _ = Task.Run(listenerThread, m_listenerTaskCancelSrc.Token);
        }

        protected abstract string GetLoginUrl(string listenerLoginEndpoint);

        protected abstract Task<Login?> ParseLoginResult(HttpListenerRequest request);

        protected abstract Task PrepareSuccessfulResponse(HttpListenerResponse response, CancellationToken cancellationToken);

        private async Task listenerThread()
        {
            var cancellationToken = m_listenerTaskCancelSrc.Token;

            // Stops on disposal, on cancellation, or once the listener is closed.
            while (!Disposed && !Disposing && !cancellationToken.IsCancellationRequested && m_listener.IsListening)
            {
                try
                {
                    var ctx = await m_listener.GetContextAsync();

                    var req = ctx.Request;
                    var resp = ctx.Response;

                    if (req.Url?.AbsolutePath == "/signin")
                    {
                        var result = await ParseLoginResult(req);
                        // Stored even when null, so a failed attempt replaces any earlier result.
                        // The waiter is set only on success, so Login keeps waiting for another
                        // attempt.
                        m_lastLoginResult = result;
                        if(result == null)
                        {
                            resp.StatusCode = (int)HttpStatusCode.InternalServerError;
                        }
                        else
                        {
                            await PrepareSuccessfulResponse(resp, cancellationToken);
                            m_loginWaiter.Set();
                        }
                    }
                    else
                    {
                        resp.StatusCode = (int)HttpStatusCode.NotFound;
                    }

                    // Closing sends the response; every path that doesn't throw reaches this line.
                    resp.Close();
                }
                catch (TaskCanceledException) // Listener was stopped
                {
                    break;
                }
                catch (Exception exc)
                {
                    exc.LogAsError();
                }
            }
        }

        protected override void DisposeManagedResources()
        {
            // Cancels first, so that a blocked Login wakes and the loop stops, and then closes the
            // listener.
            m_listenerTaskCancelSrc.Cancel();

            m_listener.Close();

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Blocks the calling thread. It throws TaskCanceledException on caller cancellation, and
        /// TimeoutException on timeout or disposal.
        /// </summary>
        public Login Login(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                throw new TaskCanceledException();
            }

            LinkOpener.TryOpenLink(GetLoginUrl(m_listenerLoginEndpoint));

            if (cancellationToken.IsCancellationRequested)
            {
                throw new TaskCanceledException();
            }

            var waiters = new[]
            {
                m_loginWaiter,
                cancellationToken.WaitHandle,
                m_listenerTaskCancelSrc.Token.WaitHandle
            };

            // WaitAny returns the index of the handle that fired, or WaitHandle.WaitTimeout after
            // ten minutes.
            var waitIndex = WaitHandle.WaitAny(waiters, TimeSpan.FromMinutes(10));

            // Caller cancellation is checked before the index, so it wins even if a login arrived
            // at the same time.
            if (cancellationToken.IsCancellationRequested)
            {
                throw new TaskCanceledException();
            }

            // A timeout and disposal of this object are both reported as TimeoutException.
            if (waitIndex != waiters.IndexOf(m_loginWaiter))
            {
                throw new TimeoutException();
            }

            return m_lastLoginResult ?? throw new Exception("Login failed");
        }
    }
}
