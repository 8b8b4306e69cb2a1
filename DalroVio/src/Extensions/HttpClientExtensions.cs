/*
 * Streams an HTTP response body into a file and reports progress and the outcome through optional
 * callbacks. The Download overloads send the request through BeginDownload, which returns as soon
 * as the headers arrive so the body is not buffered first. They then pass the response to
 * DownloadFile, which checks the status and writes the body to outputPath. Progress is 0 at the
 * start, then -1 when no percentage can be computed, or a running percentage for each chunk when
 * both the length and a callback are known.
 */
using DalroVio.Diagnostics;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.Extensions
{
    /// <summary>
    /// Extension methods related to <see cref="HttpClient"/>.
    /// </summary>
    public static class HttpClientExtensions
    {
        /// <summary>
        /// Receives 0 before anything is read, -1 when the length or the callback is missing,
        /// otherwise the percentage of the content length written so far.
        /// </summary>
        public delegate void DownloadProgress(double progress);

        /// <summary>
        /// The exception is null both on success and on a non-success status code; it carries the
        /// caught error only when the chunked copy fails.
        /// </summary>
        public delegate void DownloadCompleted(bool success,Exception exception);

        /// <summary>
        /// Initialize a download from the specified <paramref name="request"/>, reading only the stream headers.
        /// <para>In order to read the contents of the response use <see cref="DownloadFile"/> or <see cref="TryGetFileInfos"/>.</para>
        /// </summary>
        public static async Task<HttpResponseMessage> BeginDownload(this HttpClient client, HttpRequestMessage request) =>
            await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);

        /// <inheritdoc cref="BeginDownload(HttpClient,HttpRequestMessage)"/>
        public static async Task<HttpResponseMessage> BeginDownload(this HttpClient client, string uri)
        {
            // The request is disposed once the headers have arrived; the returned response belongs
            // to the caller, who must dispose it.
            using var request = new HttpRequestMessage(HttpMethod.Get, uri);
            return await client.BeginDownload(request);
        }

        /// <summary>
        /// Downloads a file from the specified <paramref name="uri"/>.
        /// </summary>
        /// <returns>Success</returns>
        public static async Task<bool> Download(this HttpClient client, string uri, string outputPath, DownloadProgress downloadProgress = null, DownloadCompleted downloadCompleted = null)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, uri);
            return await client.Download(request, outputPath, downloadProgress, downloadCompleted);
        }

        /// <summary>
        /// Downloads a file from the specified <paramref name="request"/>.
        /// </summary>
        /// <returns>Success</returns>
        public static async Task<bool> Download(this HttpClient client, HttpRequestMessage request, string outputPath, DownloadProgress downloadProgress = null, DownloadCompleted downloadCompleted = null)
        {
            // The response from the request is disposed once the file has been read.
            using var response = await client.BeginDownload(request);
            // No cancellation token is passed here, so the default token is used.
            return await response.DownloadFile(outputPath, downloadProgress, downloadCompleted);
        }

        /// <summary>
        /// Tries to extract from the <paramref name="response"/> the <see cref="ContentDispositionHeaderValue.FileName"/> and extraction related media type values.
        /// </summary>
        public static bool TryGetFileInfos(this HttpResponseMessage response, out string fileName, out string mediaType)
        {
            fileName = response.Content.Headers.ContentDisposition?.FileName;
            mediaType = response.Content.Headers.ContentType?.MediaType;
            // True when either header is present, so one of the two out values may still be null.
            return fileName != null || mediaType != null;
        }

        /// <summary>
        /// Downloads a file from the specified <paramref name="response"/>.
        /// </summary>
        /// <returns>Success</returns>
        public static async Task<bool> DownloadFile(this HttpResponseMessage response, string outputPath, DownloadProgress downloadProgress = null, DownloadCompleted downloadCompleted = null, CancellationToken cancellationToken = default)
        {
            // Reported before the status check, so callers see 0 even when the download fails at
            // once.
            downloadProgress?.Invoke(0);
            if (!response.IsSuccessStatusCode)
            {
                downloadCompleted?.Invoke(false,null);
                return false;
            }

            // Null when the response gives no length; this forces the plain copy below.
            long? contentLength = response.Content.Headers.ContentLength;

            Stream contentStream = await response.Content.ReadAsStreamAsync(cancellationToken);

            // Only reached on a success status, so a failed status creates no file; File.Create
            // replaces any existing file at this path.
            await using (var fileStream = File.Create(outputPath))
            {
                if (contentStream.CanSeek)
                    contentStream.Seek(0, SeekOrigin.Begin);
                // Without a length no percentage is possible, and without a callback there is
                // nothing to report, so the whole stream is copied in one call.
                if (contentLength == null || downloadProgress == null)
                {
                    downloadProgress?.Invoke(-1);
                    await contentStream.CopyToAsync(fileStream, 81920, cancellationToken);
                }
                else
                {
                    var buffer = new byte[81920];
                    long downloaded = 0;
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            var read = await contentStream.ReadAsync(buffer, cancellationToken);
                            if (read <= 0)
                            {
                                break;
                            }
                            downloaded += read;
                            await fileStream.WriteAsync(buffer, 0, read, cancellationToken);
                            // For example, 40960 bytes written of 163840 gives 25.
                            downloadProgress.Invoke((double)downloaded / contentLength.Value * 100);
                        }
                        catch (TaskCanceledException)
                        {
                            // Rethrown so that cancellation escapes to the caller instead of being
                            // logged and reported as a failed download.
                            throw;
                        }
                        catch(Exception e)
                        {
                            // Any other read or write error is logged, passed to
                            // downloadCompleted, and turned into a false result rather than an
                            // exception.
                            e.LogAsError($"Exception while downloading {response.RequestMessage?.RequestUri}");
                            downloadCompleted?.Invoke(false, e);
                            return false;
                        }
                    }
                    // The loop can also end because the token is set without any call throwing;
                    // this raises the cancellation so it is not reported as success.
                    if (cancellationToken.IsCancellationRequested)
                        throw new TaskCanceledException();
                }
            }

            downloadCompleted?.Invoke(true, null);
            return true;
        }
    }
}
