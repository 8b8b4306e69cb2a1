using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Utilities;
using DalroVio.WebSDK.Extensions;
using DalroVio.WebSDK.Models;
using DalroVio.WebSDK.Responses;
using FormData = System.Collections.Generic.Dictionary<string, string>;

namespace DalroVio.WebSDK
{
    /// <summary>
    /// Base for web service clients. Every helper goes through Send(HttpRequestMessage), which
    /// records LastResponse and clears LastException. The Try helpers catch any exception, store it
    /// in LastException, clear LastResponse and return false, null or default instead of throwing.
    /// </summary>
    public abstract class BaseClient
    {
        /// <summary>
        /// Default strategy to get a result as the endpoint result.
        /// The default strategy is by expecting that the endpoint returns a direct result.
        /// </summary>
        /// <param name="response"></param>
        /// <param name="cancellationToken"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected virtual async Task<T?> ExtractResult<T>(HttpResponseMessage response, CancellationToken cancellationToken = default)
        {
            // Treats the whole reply body as T. WithBaseResponse replaces this strategy to unwrap
            // an envelope instead.
            return await DeserializeResponse<T>(response, cancellationToken);
        }
        
        /// <summary>
        /// A strategy to get a result as the endpoint result.
        /// This strategy expected that the endpoint returns a <see cref="BaseResponse{T}"/>.
        /// </summary>
        public abstract class WithBaseResponse : BaseClient
        {
            /// <summary>
            /// Sealed so every derived client unwraps BaseResponse the same way. Override
            /// ValidateResponse to change which envelopes are accepted.
            /// </summary>
            protected sealed override async Task<T?> ExtractResult<T>(HttpResponseMessage response, CancellationToken cancellationToken = default) where T : default
            {
                var mainResponse = await DeserializeResponse<BaseResponse<T>>(response, cancellationToken);
                // A rejected envelope yields default rather than an exception, so callers cannot
                // tell a rejected reply from a null result.
                if (!ValidateResponse(mainResponse))
                    return default;

                // The null-forgiving operator relies on ValidateResponse rejecting a null
                // envelope. An override that accepts null would make this line throw.
                return mainResponse!.Result;
            }

            /// <summary>
            /// Validates the response.
            /// The default implementation will return false if
            /// the response is null, the code is not 0 or the result is null
            /// </summary>
            /// <param name="response"></param>
            /// <returns></returns>
            protected virtual bool ValidateResponse<T>(BaseResponse<T>? response)
            {
                if(response == null)
                    return false;

                // A code of 0 is the only value treated as success.
                if (response.Code != 0)
                    return false;
                
                if (response.Result == null)
                    return false;

                return true;
            }
        }
        
        protected BaseClient() : this(HttpClientFactory.Create())
        {
        }

        protected BaseClient(HttpClient? client)
        {
            // The client must not be null. The null-forgiving operator does not check it, so a
            // null client throws on the next line.
            Client = client!;

            // Every request made through this client asks for JSON replies, because the Accept
            // header is added to the shared defaults. Calling this constructor twice on the same
            // HttpClient adds the value twice.
            Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            Client.AddDefaultUserAgent();
        }

        /// <summary>
        /// Delete helper sending a http delete method to the specified uri
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<bool> Delete(string uri, CancellationToken cancellationToken = default)
        {
            // The result follows the status code only. A 4xx or 5xx reply returns false instead of
            // throwing.
            var response = await Send(uri, HttpMethod.Delete, null, null, cancellationToken);
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Helper to deserialize the content of the response
        /// into the expected and specific generic type
        /// </summary>
        /// <param name="response"></param>
        /// <param name="cancellationToken"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected async Task<T?> DeserializeResponse<T>(HttpResponseMessage response, CancellationToken cancellationToken = default)
        {
            // Reads the whole body as a string, so large replies are held fully in memory.
            var responseText = await response.Content.ReadAsStringAsync(cancellationToken);
            // When JsonSettings is null, Newtonsoft's default settings apply. An empty or
            // unparsable body yields default or throws according to those settings.
            return JsonConvert.DeserializeObject<T>(responseText, JsonSettings);
        }

        /// <summary>
        /// Download helper that sends a http get uri and downloads the output
        /// to a temporary file
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<string?> Download(string uri, CancellationToken cancellationToken = default)
        {
            var response = await Send(uri, HttpMethod.Get, null, null, cancellationToken);

            // The temporary file name is taken before the download starts. The response status is
            // not checked here, so error bodies are downloaded like any other reply.
            var filePath = TempManager.GetUniqueTempFileName(".tmp");
            var success = await response.DownloadFile(filePath, cancellationToken: cancellationToken);

            // When DownloadFile reports failure, the method returns null and not the path.
            return success ? filePath : null;
        }

        /// <summary>
        /// Get helper that extracts the result of a http get into an object of a specific
        /// generic type
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="cancellationToken"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected async Task<T?> Get<T>(string uri, CancellationToken cancellationToken = default)
        {
            var response = await Send(uri, HttpMethod.Get, null, null, cancellationToken);
            return await ExtractResult<T>(response, cancellationToken);
        }

        /// <summary>
        /// Logs the specifed request message when its needed
        /// </summary>
        /// <param name="request"></param>
        protected virtual async Task LogRequest(HttpRequestMessage request, CancellationToken cancellationToken = default)
        {
            // Only read the data when the trace log is allowed
            if (LogManager.Allows(LogMessageType.Trace))
            {
                // Tracing is the only reason bodies are read here, so nothing is read unless trace
                // logging is allowed.
                string? data = null;

                // Only string and form-encoded bodies are read for the trace. Multipart uploads
                // and other content are traced as method and URI only, so file streams are not
                // consumed here.
                if (request.Content is StringContent sc)
                    data = "\ndata: " + await sc.ReadAsStringAsync(cancellationToken);
                else if (request.Content is FormUrlEncodedContent fuec)
                    data = "\ndata: " + await fuec.ReadAsStringAsync(cancellationToken);

                if (data != null)
                {
                    // Masks each password value in a string or form body before it is traced. For
                    // example, "user=a&password=secret&x=1" is logged as
                    // "user=a&password=*******&x=1". Both the check and the patterns are
                    // case-insensitive, and a JSON "password" string value is masked as well.
                    if (data.Contains("password", StringComparison.OrdinalIgnoreCase))
                    {
                        data = Regex.Replace(data, @"(password=)(.*?)(&|$)", "$1*******$3", RegexOptions.IgnoreCase);
                        data = Regex.Replace(data, @"(""password""\s*:\s*)""(?:[^""\\]|\\.)*""", @"$1""*******""", RegexOptions.IgnoreCase);
                    }
                }

                // The client's ToString value prefixes each entry, so traces can be told apart by
                // client type.
                LogManager.WriteTrace($"{this} request: {request.Method} {request.RequestUri}{data}");
            }
        }

        /// <summary>
        /// Logs the specifed response message when its needed
        /// </summary>
        /// <param name="response"></param>
        /// <param name="alreadyRiddenStringContent"></param>
        protected virtual async Task LogResponse(HttpResponseMessage response, string? alreadyRiddenStringContent = null, CancellationToken cancellationToken = default)
        {
            if (LogManager.Allows(LogMessageType.Trace))
            {
                //  The content's string is already ridden
                if (alreadyRiddenStringContent == null)
                {
                    //  Check the content type whether it can be ridden or not
                    var contentType = response.Content.Headers.ContentType?.MediaType;
                    // Only textual replies are read into the trace. Any other media type, or a
                    // missing one, is summarised by its type and length, so binary downloads are
                    // not read as text.
                    var canRide = contentType is "application/json" or "text/plain" or "application/xml";

                    //  Whether the content can be ridden
                    if (canRide)
                    {
                        var content = await response.Content.ReadAsStringAsync(cancellationToken);
                        alreadyRiddenStringContent = content;
                    }
                    else
                        alreadyRiddenStringContent = $"Type '{response.Content.Headers.ContentType}' Length '{response.Content.Headers.ContentLength}'";
                }

                // Only the status code and the body summary are traced. Response headers are not
                // written.
                LogManager.WriteTrace($"{this} response: {response.StatusCode} - {alreadyRiddenStringContent}");
            }
        }

        /// <summary>
        /// Post helper that serializes the specified object data and sends
        /// it as a string content to a specifed uri
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="data"></param>
        /// <param name="encoding"></param>
        /// <param name="mediaType"></param>
        /// <param name="headers"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<T?> Post<T>(string uri, object data, Encoding? encoding = null, string mediaType = "application/json", Dictionary<string, string>? headers = null, CancellationToken cancellationToken = default)
        {
            var content = JsonConvert.SerializeObject(data, JsonSettings);
            // When no encoding is given, the body is sent as UTF-8. The mediaType value becomes
            // the Content-Type header of the body.
            var response = await Send(uri, HttpMethod.Post, new StringContent(content, encoding ?? Encoding.UTF8, mediaType), headers, cancellationToken);
            return await ExtractResult<T>(response, cancellationToken);
        }

        /// <summary>
        /// Prepares the specified request
        /// </summary>
        protected virtual void PrepareRequestMessage(HttpRequestMessage request)
        {
        }

        /// <summary>
        /// Put helper that serializes the specified object data and sends
        /// it as a string content to a specifed uri
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="data"></param>
        /// <param name="encoding"></param>
        /// <param name="mediaType"></param>
        /// <param name="headers"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<T?> Put<T>(string uri, object data, Encoding? encoding = null, string mediaType = "application/json", Dictionary<string, string>? headers = null, CancellationToken cancellationToken = default)
        {
            var content = JsonConvert.SerializeObject(data, JsonSettings);
            var response = await Send(uri, HttpMethod.Put, new StringContent(content, encoding ?? Encoding.UTF8, mediaType), headers, cancellationToken);
            return await ExtractResult<T>(response, cancellationToken);
        }

        /// <summary>
        /// Prepares and sends an http request helper that handles additional headers
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="method"></param>
        /// <param name="content"></param>
        /// <param name="headers"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<HttpResponseMessage> Send(string uri, HttpMethod method, HttpContent? content = null, Dictionary<string, string>? headers = null, CancellationToken cancellationToken = default)
        {
            // The request is disposed when this method returns. The returned response stays with
            // the caller, who then reads its content.
            using var request = new HttpRequestMessage(method, uri);
            if (headers != null)
            {
                foreach (var item in headers)
                {
                    try
                    {
                        // Headers that HttpRequestHeaders refuses are skipped after a trace entry,
                        // and the request is still sent without them. Content headers are among
                        // those refused by this collection.
                        request.Headers.Add(item.Key, item.Value);
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteTrace("{0} Error '{1}' while adding header: {2}", this, ex.Message, item.Key);
                    }
                }
            }

            if (content != null)
                request.Content = content;

            return await Send(request, cancellationToken);
        }

        /// <summary>
        /// Prepares and sends an http request message helper handles and 
        /// logs everything automatically when needed
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<HttpResponseMessage> Send(HttpRequestMessage request, CancellationToken cancellationToken = default)
        {
            // Preparation runs before logging, so the trace shows the request as it is actually
            // sent, including anything added by an override.
            PrepareRequestMessage(request);
            await LogRequest(request, cancellationToken);

            var response = await Client.SendAsync(request, cancellationToken);
            // Stored before the response is logged, so callers can inspect or re-read it through
            // GetLastResponseResult. It is set for every reply, including non-success status
            // codes, because SendAsync does not throw on those.
            LastResponse = response;
            // A completed send clears the previous failure, so
            // HasLastRequestFailedDueToInternetConnection only reports on the most recent request.
            // If SendAsync throws, this line is never reached, and only the Try helpers record the
            // exception.
            LastException = null;

            await LogResponse(response, cancellationToken: cancellationToken);

            return response;
        }

        /// <summary>
        /// Send a form data helper that serializes the specified object data and sends
        /// it as a string content to a specifed uri
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="data"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<T?> SendForm<T>(string uri, FormData data, CancellationToken cancellationToken = default)
        {
            // The dictionary is sent as an application/x-www-form-urlencoded body, which
            // LogRequest traces with passwords masked.
            var response = await Send(uri, HttpMethod.Post, new FormUrlEncodedContent(data), cancellationToken: cancellationToken);
            return await ExtractResult<T>(response, cancellationToken);
        }

        /// <summary>
        /// Serializer settings for the json requests
        /// </summary>
        protected JsonSerializerSettings? JsonSettings { get; set; }

        /// <summary>
        /// The last exception that was catched by try methods
        /// </summary>
        public Exception? LastException { get; protected set; }

        /// <summary>
        /// Last response that was sent
        /// </summary>
        public HttpResponseMessage? LastResponse { get; protected set; }

        /// <summary>
        /// Try delete helper wraps the call in a try catch
        /// returning the status of the method, if an exception was
        /// catched it returns false
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        protected async Task<bool> TryDelete(string uri, CancellationToken cancellationToken = default)
        {
            try
            {
                return await Delete(uri, cancellationToken);
            }
            catch (Exception ex)
            {
                // LastResponse is cleared so that GetLastResponseResult returns default after a
                // failed try, rather than returning the reply of an earlier call.
                LastResponse = null;
                LastException = ex;

                LogManager.WriteError(ex.GetLogMessage($"Exception on try delete {uri} in {GetType()}"));
                return false;
            }
        }

        /// <summary>
        /// Try download helper wraps the call in a try catch
        /// returning the filePath with null or empty
        /// if an exception was catched it returns null
        /// or the temp file downloaded
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        protected async Task<string?> TryDownload(string uri, CancellationToken cancellationToken = default)
        {
            try
            {
                return await Download(uri, cancellationToken);
            }
            catch (Exception ex)
            {
                LastResponse = null;
                LastException = ex;

                LogManager.WriteError(ex.GetLogMessage($"Exception on try download {uri} in {GetType()}"));
                return null;
            }
        }

        /// <summary>
        /// Try get helper wraps the call in a try catch
        /// returning the desired result if everything went right
        /// if an exception was catched it returns default
        /// </summary>
        /// <param name="uri"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected async Task<T?> TryGet<T>(string uri, CancellationToken cancellationToken = default)
        {
            try
            {
                return await Get<T>(uri, cancellationToken);
            }
            catch (Exception ex)
            {
                LastResponse = null;
                LastException = ex;

                LogManager.WriteError(ex.GetLogMessage($"Exception on try get {uri} in {GetType()}"));
                return default;
            }
        }

        /// <summary>
        /// Try post helper wraps the call in a try catch
        /// returning the desired result if everything went right
        /// if an exception was catched it returns default
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="data"></param>
        /// <param name="encoding"></param>
        /// <param name="mediaType"></param>
        /// <param name="header"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected async Task<T?> TryPost<T>(string uri, object data, Encoding? encoding = null, string mediaType = "application/json", Dictionary<string, string>? header = null, CancellationToken cancellationToken = default)
        {
            try
            {
                return await Post<T>(uri, data, encoding, mediaType, header, cancellationToken);
            }
            catch (Exception ex)
            {
                LastResponse = null;
                LastException = ex;

                LogManager.WriteError(ex.GetLogMessage($"Exception on try post {uri} in {GetType()}"));
                return default;
            }
        }

        /// <summary>
        /// Try put helper wraps the call in a try catch
        /// returning the desired result if everything went right
        /// if an exception was catched it returns default
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="data"></param>
        /// <param name="encoding"></param>
        /// <param name="mediaType"></param>
        /// <param name="header"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected async Task<T?> TryPut<T>(string uri, object data, Encoding? encoding = null, string mediaType = "application/json", Dictionary<string, string>? header = null, CancellationToken cancellationToken = default)
        {
            try
            {
                return await Put<T>(uri, data, encoding, mediaType, header, cancellationToken);
            }
            catch (Exception ex)
            {
                LastResponse = null;
                LastException = ex;

                LogManager.WriteError(ex.GetLogMessage($"Exception on try post {uri} in {GetType()}"));
                return default;
            }
        }

        /// <summary>
        /// Tries a form sent request
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="data"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<T?> TrySendForm<T>(string uri, FormData data, CancellationToken cancellationToken = default)
        {
            try
            {
                return await SendForm<T>(uri, data, cancellationToken);
            }
            catch (Exception ex)
            {
                LastResponse = null;
                LastException = ex;

                LogManager.WriteError(ex.GetLogMessage($"Exception on try send form {uri} in {GetType()}"));
                return default;
            }
        }

        /// <summary>
        /// Try upload helper wraps the call in a try catch
        /// returning the desired result if everything went right
        /// if an exception was catched it returns default
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        /// <param name="headers"></param>
        /// <param name="formKey"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected async Task<T?> TryUpload<T>(string uri, string filePath, Dictionary<string, string>? data = null, Dictionary<string, string>? headers = null, string? formKey = null, CancellationToken cancellationToken = default)
        {
            try
            {
                return await Upload<T>(uri, filePath, data, headers, formKey, cancellationToken);
            }
            catch (Exception ex)
            {
                LastResponse = null;
                LastException = ex;

                LogManager.WriteError(ex.GetLogMessage($"Exception on try upload {uri} in {GetType()}"));
                return default;
            }
        }

        /// <summary>
        /// Upload multiple files
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="files"></param>
        /// <param name="data"></param>
        /// <param name="headers"></param>
        /// <param name="cancellationToken"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected async Task<T?> TryUpload<T>(string uri, IEnumerable<FormDataFileUploadInfo> files, Dictionary<string, string>? data = null, Dictionary<string, string>? headers = null, CancellationToken cancellationToken = default)
        {
            try
            {
                return await Upload<T>(uri, files, data, headers, cancellationToken);
            }
            catch (Exception ex)
            {
                LastResponse = null;
                LastException = ex;

                LogManager.WriteError(ex.GetLogMessage($"Exception on try upload {uri} in {GetType()}"));
                return default;
            }
        }

        /// <summary>
        /// Uploads a file to specific url through post multipart/formData
        /// with the specified uri the file path and a form data object
        /// Return an object of specific type with the endpoint response
        /// if everything goes fine
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        /// <param name="headers"></param>
        /// <param name="formKey"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected async Task<T?> Upload<T>(string uri, string filePath, Dictionary<string, string>? data = null, Dictionary<string, string>? headers = null, string? formKey = null, CancellationToken cancellationToken = default)
        {
            // Declared outside the try so that finally can dispose the file wrapper after the
            // upload has been awaited, whether it succeeded or threw.
            FormDataFileUploadInfo? fs = null;
            try
            {
                fs = new FormDataFileUploadInfo(filePath, formKey);
                return await Upload<T>(uri, new List<FormDataFileUploadInfo>() { fs }, data, headers, cancellationToken);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // The exception is rethrown unchanged, so TryUpload still records it in
                // LastException.
                throw;
            }
            finally
            {
                fs?.Dispose();
            }
        }

        /// <summary>
        /// Uploads file to specific url through post multipart/formData
        /// The function uploads multiples files through post using a multipartformdata
        /// Return an object of specific type with the endpoint response
        /// if everything goes fine
        /// </summary>
        protected async Task<T?> Upload<T>(string uri, IEnumerable<FormDataFileUploadInfo> files, Dictionary<string, string>? data = null, Dictionary<string, string>? headers = null, CancellationToken cancellationToken = default)
        {
            var content = new MultipartFormDataContent();
            // A null file list sends only the form fields.
            if (files != null)
            {
                foreach (var file in files)
                {
                    // Each stream is read as the request is sent. The caller owns the
                    // FormDataFileUploadInfo objects and must keep them open until this method
                    // returns.
                    var fileContent = new StreamContent(file.File);
                    // Parts without a form key are sent as "FILE", and parts without a name are
                    // sent as "file". Several parts can therefore share the same key.
                    var formKey = string.IsNullOrEmpty(file.FormDataKey) ? "FILE" : file.FormDataKey;
                    var fileName = string.IsNullOrEmpty(file.FileName) ? "file" : file.FileName;
                    content.Add(fileContent, formKey, fileName);
                }
            }
            if (data != null)
            {
                foreach (var item in data)
                {
                    // Entries with a null value are left out of the form instead of being sent
                    // empty.
                    if (item.Value != null)
                    {
                        content.Add(new StringContent(item.Value), item.Key);
                    }
                }
            }
            var response = await Send(uri, HttpMethod.Post, content, headers, cancellationToken);
            return await ExtractResult<T?>(response, cancellationToken);
        }

        /// <summary>
        /// Gets the last request result
        /// </summary>
        /// <returns></returns>
        public async Task<T?> GetLastResponseResult<T>(CancellationToken cancellationToken = default)
        {
            // Read once into a local, because LastResponse can be replaced by another call while
            // this method awaits.
            var response = LastResponse;
            if (response == null)
                return default;

            // Deserialized directly as T, bypassing ExtractResult. For a WithBaseResponse client,
            // T must therefore be the envelope type if the envelope is wanted.
            return await DeserializeResponse<T>(response, cancellationToken);
        }

        /// <summary>
        /// Checks whether the last request has failed due to an Internet connection
        /// </summary>
        /// <returns></returns>
        public bool HasLastRequestFailedDueToInternetConnection()
        {
            var exception = LastException;
            while (exception != null)
            {
                // These socket error codes are name resolution failures, where the host could not
                // be looked up. Other socket errors, such as a refused connection, return false
                // here.
                if (exception is SocketException se && se.SocketErrorCode is
                    SocketError.HostNotFound or
                    SocketError.TryAgain or
                    SocketError.NoRecovery or
                    SocketError.NoData)
                    return true;

                // The socket error usually arrives wrapped inside an HttpRequestException, so the
                // whole InnerException chain is searched rather than only the outer exception.
                exception = exception.InnerException;
            }
            return false;
        }

        #region Nested Types

        /// <summary>
        /// The numeric values are fixed explicitly, so existing members keep their numbers when new
        /// ones are added.
        /// </summary>
        protected enum Operation : int
        {
            Add = 0,
            Remove = 1
        }

        #endregion

        /// <summary>
        /// Shared for the lifetime of this instance. Default headers set in the constructor apply
        /// to every request.
        /// </summary>
        protected HttpClient Client { get; }
    }
}
