/*
 * Adds synchronous GET and POST helpers to HttpClient that report success as a bool and return the
 * response through an out parameter, so request exceptions do not reach the caller. Each
 * single-attempt method blocks on the async call and turns any exception into a logged error, a
 * null response and false. The retry overloads wrap that single attempt in a lambda and hand it to
 * the private retry loop. The loop repeats the attempt with a pause between tries until one
 * succeeds, the retries run out or the token is cancelled. Overloads without a token pass
 * CancellationToken.None.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using System;
using System.Net.Http;
using System.Threading;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class HttpClientExtension
    {
        /// <summary>
        /// Shape of one attempt, so that one retry loop can drive both GET and POST; the bool is
        /// the success flag and resp receives that attempt's response.
        /// </summary>
        private delegate bool execute(HttpClient client, CancellationToken cancellationToken, out HttpResponseMessage resp);
        /// <summary>
        /// Makes one attempt plus up to retries more, so retries = 2 with interval = 3 allows three
        /// calls and about six seconds of pausing; zero or negative retries gives a single call.
        /// The delay before the first call is in milliseconds, while the interval between calls is
        /// in seconds.
        /// </summary>
        private static bool tryExecuteWithRetry(this HttpClient client, execute action, int retries, CancellationToken cancellationToken, 
            out HttpResponseMessage resp, int interval = 3, int delay = 0)
        {
            if (delay > 0)
                Thread.Sleep(delay);

            // The first attempt runs even if the token is already cancelled; the request then
            // fails on the token and the loop exits on its first check.
            if (action(client, cancellationToken, out resp))
                return true;

            for (var i = 0; i < retries; i++)
            {
                // Cancellation is checked both before and after the pause because Thread.Sleep
                // does not observe the token, so a cancel during the pause is only noticed once
                // the pause ends.
                if (cancellationToken.IsCancellationRequested)
                    return false;

                if (interval > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(interval));

                if (cancellationToken.IsCancellationRequested)
                    return false;

                if (action(client, cancellationToken, out resp))
                    return true;
            }

            // Reached after the last failed attempt; resp then holds that attempt's output, which
            // the single-attempt methods set to null.
            return false;
        }

        /// <summary>
        /// Attempt a GET request
        /// </summary>
        public static bool TryGet(this HttpClient client, String url, out HttpResponseMessage resp) => TryGet(client, url, CancellationToken.None, out resp);

        /// <summary>
        /// Attempt a GET request
        /// </summary>
        public static bool TryGet(this HttpClient client, String url,  CancellationToken cancellationToken, out HttpResponseMessage resp)
        {
            try
            {
                // Success means only that no exception was thrown: a response with an error status
                // code still returns true, so the retry loop repeats only on exceptions such as
                // network failures, timeouts or cancellation.
                resp = client.GetAsync(url, cancellationToken).GetAwaiter().GetResult();
                return true;
            }
            catch (Exception e)
            {
                LogManager.LogService.Write(LogMessageType.Error, e.GetLogMessage($"Exception on try get {url} from http clint "));
                // Callers must check the return value before using resp, since it is null on this
                // path.
                resp = null;
                return false;
            }
        }

        /// <summary>
        /// Attempt a GET request, retrying if the request fails
        /// </summary>
        public static bool TryGet(this HttpClient client, String url, int retries, out HttpResponseMessage resp, int interval = 3, int delay = 0) => 
            TryGet(client, url, retries, CancellationToken.None, out resp, interval, delay);

        /// <summary>
        /// Attempt a GET request, retrying if the request fails
        /// </summary>
        public static bool TryGet(this HttpClient client, String url, int retries, CancellationToken cancellationToken, out HttpResponseMessage resp, int interval = 3, int delay = 0) => 
            client.tryExecuteWithRetry((HttpClient httpClient, CancellationToken token, out HttpResponseMessage responseMessage) => httpClient.TryGet(url, token, out responseMessage), retries, cancellationToken, out resp, interval, delay);

        /// <summary>
        /// Attempt a POST request
        /// </summary>
        public static bool TryPost(this HttpClient client, String url, HttpContent content, out HttpResponseMessage resp) => TryPost(client, url, content, CancellationToken.None, out resp);

        /// <summary>
        /// Attempt a POST request
        /// </summary>
        public static bool TryPost(this HttpClient client, String url, HttpContent content, CancellationToken cancellationToken, out HttpResponseMessage resp)
        {
            try
            {
                // As with GET, any status code returned by the server counts as success here.
                resp = client.PostAsync(url, content, cancellationToken).GetAwaiter().GetResult();
                return true;
            }
            catch (Exception e)
            {
                LogManager.LogService.Write(LogMessageType.Error, e.GetLogMessage($"Exception on try get {url} from http clint "));
                resp = null;
                return false;
            }
        }

        /// <summary>
        /// Attempt a POST request, retrying if the request fails
        /// </summary>
        public static bool TryPost(this HttpClient client, String url, HttpContent content, int retries, out HttpResponseMessage resp, int interval = 3, int delay = 0) => 
            TryPost(client, url, content, retries, CancellationToken.None, out resp, interval, delay);

        /// <summary>
        /// Attempt a POST request, retrying if the request fails
        /// </summary>
        public static bool TryPost(this HttpClient client, String url, HttpContent content, int retries, CancellationToken cancellationToken, out HttpResponseMessage resp, int interval = 3, int delay = 0) => 
            client.tryExecuteWithRetry((HttpClient httpClient, CancellationToken token, out HttpResponseMessage responseMessage) => httpClient.TryPost(url, content, token, out responseMessage), retries, cancellationToken, out resp, interval, delay);
    }
}
