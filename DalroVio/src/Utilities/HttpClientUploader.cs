/*
 * Streams a file from disk to an HTTP endpoint, either as the raw request body or as the file part
 * of a multipart form, and reports percent progress as the body is written. UploadLargeFileAsync
 * opens the file and wraps it in ProgressableStreamContent, optionally nests that inside
 * MultipartFormDataContent, then sends it. The content raises the host's UploadProgress while the
 * transport pulls its bytes. Failures of any step, including a non-success status, are caught
 * rather than thrown; they are stored in CompletedEvtArgs, raised through UploadCompleted and
 * returned, so callers check Succeeded instead of catching.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.Extensions;

namespace DalroVio.Utilities {
    /// <summary>
    /// A class that upload a large file as a multipart or as raw content to a web server using HttpRequest.
    /// </summary>
    public class HttpClientUploader {
        /// <summary>
        /// CustomFileKey names the form field of the file part, and a blank or null key falls back
        /// to the file name without extension; AdditionalMultipartData entries become extra text
        /// fields.
        /// </summary>
        public record MultipartOptions (string? CustomFileKey, Dictionary<string, string>? AdditionalMultipartData);

        /// <summary>
        /// Progress is a percentage from 0 to 100, and Token hands back the token given to
        /// UploadLargeFileAsync so concurrent uploads can be told apart.
        /// </summary>
        public class ProgressEvtArgs : EventArgs {
            public double Progress { get; }
            public object? Token   { get; }

            public ProgressEvtArgs(double progress, object? token) {
                Progress = progress;
                Token    = token;
            }
        }

        public class CompletedEvtArgs : EventArgs {
            public Exception? Exception { get; }
            public bool       Succeeded => Exception == null;
            public object?    Token     { get; }

            public CompletedEvtArgs(object? token, Exception? exception) {
                Exception = exception;
                Token     = token;
            }
        }

        /// <summary>
        /// HttpContent that copies its stream to the transport in buffer-sized chunks, raising the
        /// host uploader's UploadProgress after each chunk; it owns the stream, since disposing the
        /// content disposes it.
        /// </summary>
        internal class ProgressableStreamContent : HttpContent {
            private const int DEFAULT_BUFFER_SIZE = 4096;

            private readonly int     m_bufferSize;
            private readonly Stream  m_content;
            private readonly object? m_token;

            private readonly HttpClientUploader m_uploader; /* Mapping back to host */

            /// <summary>
            /// Set by the first serialization, so any later serialization rewinds the stream
            /// instead of starting from wherever the last read stopped.
            /// </summary>
            private bool m_contentConsumed;

            public ProgressableStreamContent(Stream content, HttpClientUploader uploader, object? token)
                : this(content, DEFAULT_BUFFER_SIZE, uploader, token) {
            }

            public ProgressableStreamContent(Stream content, int bufferSize, HttpClientUploader uploader, object? token) {
                if (bufferSize <= 0) {
                    throw new ArgumentOutOfRangeException(nameof (bufferSize));
                }

                m_content    = content ?? throw new ArgumentNullException(nameof (content));
                m_bufferSize = bufferSize;
                m_uploader   = uploader;
                m_token      = token;
            }

            /// <summary>
            /// Only a seekable stream can be sent twice; a non-seekable one that was already read
            /// throws rather than send a truncated body.
            /// </summary>
            private void prepareContent() {
                if (m_contentConsumed) {
                    if (!m_content.CanSeek) {
                        throw new InvalidOperationException("SR.net_http_content_stream_already_read");
                    }

                    m_content.Position = 0L;
                }

                m_contentConsumed = true;
            }

            protected override void Dispose(bool disposing) {
                if (disposing) {
                    m_content.Dispose();
                }

                base.Dispose(disposing);
            }

            protected override Task SerializeToStreamAsync(Stream stream, TransportContext? context) {
                prepareContent();
                
                // The copy runs on a thread-pool thread, so UploadProgress handlers are invoked
                // off the caller's thread and must marshal to a UI thread themselves.
                return Task.Run(() => {
                                    var  buffer     = new byte[m_bufferSize];
                                    var  size       = m_content.Length;
                                    long uploadSize = 0;

                                    m_uploader.UploadProgress?.Invoke(m_uploader, new ProgressEvtArgs(0, m_token));
                                    {
                                        while (true) {
                                            try {
                                                var length = m_content.Read(buffer, 0, buffer.Length);
                                                if (length <= 0) break;

                                                uploadSize += length;

                                                stream.Write(buffer, 0, length);

                                                // Percent is bytes written so far over the stream
                                                // length: a 10,000-byte file with the 4096-byte
                                                // buffer reports 40.96, then 81.92, then 100.
                                                m_uploader.UploadProgress?.Invoke(
                                                    m_uploader,
                                                    new ProgressEvtArgs((double) uploadSize / size * 100, m_token)
                                                );
                                            }
                                            catch (Exception e) {
                                                // A read or write error stops the copy and is
                                                // rethrown from this task, so it fails the send
                                                // and reaches the caller's completed result.
                                                throw new IOException(e.Message, e);
                                            }
                                        }
                                    }

                                    // Once the loop ends normally a closing 100 is raised, so the
                                    // last chunk's 100 is followed by a second one.
                                    m_uploader.UploadProgress?.Invoke(m_uploader, new ProgressEvtArgs(100, m_token));
                                }
                              )
                   ;
            }

            /// <summary>
            /// Reporting the stream length lets the request carry a Content-Length and lets an
            /// enclosing multipart content compute its own total length.
            /// </summary>
            protected override bool TryComputeLength(out long length) {
                length = m_content.Length;

                return true;
            }
        }

        public event EventHandler<ProgressEvtArgs>? UploadProgress;
        public event EventHandler<CompletedEvtArgs>? UploadCompleted;

        /// <summary>
        /// Given the request timeout, supplies the HttpClient to send with; when it is unset or
        /// returns null, a new client with that timeout is created, and whichever client is used
        /// goes to TryDispose after the upload.
        /// </summary>
        public Func<TimeSpan, HttpClient>? ClientFactory { get; set; }

        /******************************
         * Task to upload a big file async
         * url: the endpoint
         * method : POST or GET ?
         * filePath: the path to the file to upload
         * mediaType : what kind of file are you trying to upload
         * token: the token to help you identify the corresponding on going uploading request ( nullable )
         * timeout : the timeout for this uploading request
         * headers: HTTP header associates with the uploading request ( nullable )
         * isMultipart: multipart type of uploading target, basically the endpoint acts like $"<form action='{url}' method='{method}' multipart>
         *  #2192838932 68793647637848376 <- this boundary
         *  <input type='url' />
         * </form>"
         *
         * multipartOptions: some additional options that could play with a multipart uploading request.
         *
         * cancellationToken: token to cancel the uploading request.
         *******************/
        public async Task<CompletedEvtArgs> UploadLargeFileAsync(Uri url, HttpMethod method, string filePath, string mediaType, object? token, TimeSpan timeout,
                                                                 Dictionary<string, string>? headers = null,
                                                                 bool                        isMultipart     = true,
                                                                 MultipartOptions?           multipartOptions = null,
                                                                 CancellationToken           cancellationToken = default) {
            Exception? exception = null;

            FileStream?      fs         = null;
            HttpClient?      client     = null;
            HttpRequestMessage? request = null;

            HttpResponseMessage? response = null;

            try {
                // This 0 is raised before the file is even opened, and the content raises another
                // 0 when its copy starts.
                UploadProgress?.Invoke(this, new ProgressEvtArgs(0, token));

                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);

                client = (ClientFactory?.Invoke(timeout) ?? new HttpClient { Timeout = timeout })!;

                var content =
                    new ProgressableStreamContent(fs, this, token) {Headers = {ContentType = new MediaTypeHeaderValue(mediaType)}};

                HttpContent finalContent = content; // Where content is the payload finally to upload over to the server side.
                if (isMultipart) {
                    var fileName      = Path.GetFileName(filePath);
                    // For C:\data\report.pdf with no custom key, the field name is report and the
                    // part's file name is report.pdf.
                    var customFileKey = string.IsNullOrWhiteSpace(multipartOptions?.CustomFileKey) ? Path.GetFileNameWithoutExtension(filePath) : multipartOptions.CustomFileKey;

                    var formContent = new MultipartFormDataContent() { { content, customFileKey, fileName } };

                    var multipartData = multipartOptions?.AdditionalMultipartData;
                    if (multipartData != null) {
                        foreach (var item in multipartData) {
                            // Extra fields are added after the file part, each as a plain text
                            // part keyed by the dictionary key.
                            formContent.Add(new StringContent(item.Value), item.Key);
                        }
                    }

                    finalContent = formContent;
                }

                request = new HttpRequestMessage(method, url) {Content = finalContent};

                if (headers != null && headers.Count > 0) {
                    foreach (var item in headers) {
                        // These go to the request headers, not the content headers, so a content
                        // header such as Content-Type throws here and the upload ends as a failed
                        // result.
                        request.Headers.Add(item.Key, item.Value);
                    }
                }

                response = await client.SendAsync(request, cancellationToken);

                // A non-success status is turned into an exception carrying the status and the
                // response body, so it reaches the result the same way as transport errors.
                if (!response.IsSuccessStatusCode) {
                    var err = await response.Content.ReadAsStringAsync();

                    throw new Exception($"Request send to {url} failed with status {response.StatusCode}: {err}");
                }
            }
            catch (Exception ex) {
                // Every failure, including cancellation through cancellationToken, ends up here
                // and is reported rather than rethrown.
                exception = ex;
            }
            finally {
                // Release happens on success and failure alike, response first and file stream
                // last.
                response?.TryDispose();
                request?.TryDispose();
                client?.TryDispose();
                fs?.TryDispose();
            }

            var args = new CompletedEvtArgs(token, exception);

            /* Notify the callee that it's done. */
            UploadCompleted?.Invoke(this, args);

            return args;
        }
    }
}
