/*
 * Uploads a firmware file to a remote entity over HTTP and reports progress, completion and
 * failure through events. Derived classes supply the upload URL and may change the content type,
 * multipart options, extra headers, timeouts and reboot request. Start builds an
 * HttpClientUploader bound to the entity's local communication address, subscribes to its events
 * and runs the upload on a background task, so it returns at once. When the uploader reports
 * completion, the handler detaches itself and raises either Error or Completed. Finalize sends the
 * optional reboot request synchronously, and GetStartCheckFwUpdateDelay gives the wait before the
 * update is checked.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using DalroVio.Utilities;

namespace DalroVio.FirmwareUpdate.Handlers
{
    /// <summary>
    /// Base class of a firmware update handler that uses HTTP protocol.
    /// </summary>
    public abstract class HttpFirmwareUpdateHandlerBase : DalroVio.BaseImplementations.DisposableBase, DalroVio.Network.IFirmwareUpdateHandler, System.IDisposable
    {
        /// <summary>
        /// When true, the delay from GetStartCheckFwUpdateDelay grows with the number of entities
        /// being updated.
        /// </summary>
        private readonly bool m_waitOthersUploadsToFinalizeFw;
        /// <summary>
        /// Uploader created by the latest Start, kept so DisposeManagedResources can detach its
        /// event handlers.
        /// </summary>
        private HttpClientUploader m_client;
        // Properties
        protected virtual string ContentType
        {
            get
            {
                return "application/octet-stream";
            }
        }
        protected DalroVio.Network.RemoteEntity Entity { get; }
        protected virtual bool IsMultipart
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Timeout of the HttpClient that sends the reboot request in Finalize.
        /// </summary>
        protected virtual System.TimeSpan RebootTimeout
        {
            get
            {
                return System.TimeSpan.FromMinutes(2.5);
            }
        }
        /// <summary>
        /// Passed to UploadLargeFileAsync, which hands it to ClientFactory when creating its
        /// HttpClient.
        /// </summary>
        protected virtual System.TimeSpan UploadTimeout
        {
            get
            {
                return System.TimeSpan.FromMinutes(4);
            }
        }

        // Events
        public event System.EventHandler<FirmwareUpdateCompletedEventArgs> Completed;
        public event System.EventHandler<FirmwareUpdatingErrorEventArgs> Error;
        public event System.EventHandler<FirmwareUpdatingEventArgs> Progress;

        // Methods
        protected HttpFirmwareUpdateHandlerBase(DalroVio.Network.RemoteEntity entity, bool waitOthersUploadsToFinalizeFw = false)
        {
            Entity = entity;
            m_waitOthersUploadsToFinalizeFw = waitOthersUploadsToFinalizeFw;
        }

        /// <summary>
        /// Handlers are removed from the sender before anything is raised, so this handler gets no
        /// further progress from it. Exactly one of Error or Completed is then raised, tagged with
        /// the entity's address.
        /// </summary>
        private void Client_UploadFileCompleted(object sender, HttpClientUploader.CompletedEvtArgs e)
        {
            HttpClientUploader httpClientUploader = (HttpClientUploader)sender;
            httpClientUploader.UploadCompleted -= Client_UploadFileCompleted;
            httpClientUploader.UploadProgress -= Client_UploadProgressChanged;
            string address = Entity.CommunicationAddress.ToString();
            Exception exception = e.Exception;
            if (exception != null)
            {
                Error?.Invoke(this, new FirmwareUpdatingErrorEventArgs(address, exception));
            }
            else
            {
                Completed?.Invoke(this, new FirmwareUpdateCompletedEventArgs(address));
            }
        }

        private void Client_UploadProgressChanged(object sender, HttpClientUploader.ProgressEvtArgs e)
        {
            string address = Entity.CommunicationAddress.ToString();
            Progress?.Invoke(this, new FirmwareUpdatingEventArgs(address, e.Progress));
        }

        /// <summary>
        /// Returning null, the default, makes Finalize report success without sending any HTTP
        /// request.
        /// </summary>
        protected virtual HttpRequestMessage BuildRebootRequest(int numUpdatingEntities)
        {
            return null;
        }

        /// <summary>
        /// Only detaches the handlers and drops the reference. A running upload is not cancelled,
        /// since it was started with no cancellation token.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (m_client != null)
            {
                m_client.UploadProgress -= Client_UploadProgressChanged;
                m_client.UploadCompleted -= Client_UploadFileCompleted;
                m_client = null;
            }
            base.DisposeManagedResources();
        }

        protected virtual Dictionary<string, string> GetExtraHeaders()
        {
            return null;
        }

        protected virtual HttpClientUploader.MultipartOptions GetMultipartOptions()
        {
            return null;
        }

        /// <summary>
        /// Returns false instead of throwing for every failure: building the request, sending it,
        /// or a non-success status. Each failure is logged.
        /// </summary>
        public virtual bool Finalize(int numUpdatingEntities)
        {
            HttpRequestMessage httpRequestMessage;
            try
            {
                httpRequestMessage = BuildRebootRequest(numUpdatingEntities);
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage($"Exception while building reboot request for {Entity.CommunicationAddress}:"));
                return false;
            }
            if (httpRequestMessage == null)
            {
                return true;
            }
            // The request, client and response are each disposed by their using blocks, whichever
            // return path is taken.
            using (httpRequestMessage)
            {
                using (HttpClient httpClient = HttpClientFactory.CreatePermissive(Entity.GetLocalCommunicationAddress(), RebootTimeout))
                {
                    HttpResponseMessage response;
                    try
                    {
                        response = httpClient.SendAsync(httpRequestMessage).GetAwaiter().GetResult();
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteError(ex.GetLogMessage($"Exception while finalizing update on {Entity.CommunicationAddress}:"));
                        return false;
                    }
                    using (response)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            return true;
                        }
                        // The response body is read only so it can go into the log message.
                        string result = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        LogManager.WriteError($"Reboot failed on {Entity.CommunicationAddress} with response {response.StatusCode}: {result}");
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Example: with waiting enabled and 3 entities, the delay is 5 * 3 * 1000 = 15000;
        /// otherwise it is always 5000, whatever the count.
        /// </summary>
        public virtual int GetStartCheckFwUpdateDelay(int numUpdatingEntities)
        {
            if (m_waitOthersUploadsToFinalizeFw)
            {
                return 5 * numUpdatingEntities * 1000;
            }
            return 5000;
        }

        /// <summary>
        /// Outcomes arrive only through the Progress, Completed and Error events, because the
        /// upload runs on a background task.
        /// </summary>
        public virtual void Start(string firmwarePath)
        {
            // Every HttpClient the uploader creates is bound to the entity's local communication
            // address and uses the timeout the uploader passes in.
            m_client = new HttpClientUploader
            {
                ClientFactory = (System.TimeSpan uploadTimeout) => HttpClientFactory.CreatePermissive(Entity.GetLocalCommunicationAddress(), uploadTimeout)
            };
            m_client.UploadProgress += Client_UploadProgressChanged;
            m_client.UploadCompleted += Client_UploadFileCompleted;
            // The URL, headers and multipart options are computed on the calling thread, so an
            // exception from an override comes out of Start rather than as an Error event.
            System.Uri url = BuildUploadUrl(firmwarePath);
            Dictionary<string, string> headers = GetExtraHeaders();
            HttpClientUploader.MultipartOptions multipartOptions = GetMultipartOptions();
            // The task captures this local, so it keeps using this uploader even after disposal
            // sets m_client to null.
            HttpClientUploader client = m_client;
            Task.Run(async delegate
            {
                try
                {
                    await client.UploadLargeFileAsync(url, HttpMethod.Post, firmwarePath, ContentType, Entity, UploadTimeout, headers, IsMultipart, multipartOptions, default(CancellationToken));
                }
                catch (System.Exception ex)
                {
                    // Exceptions thrown by UploadLargeFileAsync itself are reported here as Error,
                    // tagged with the entity's address.
                    Error?.Invoke(this, new FirmwareUpdatingErrorEventArgs(Entity.CommunicationAddress.ToString(), ex));
                }
            });
        }

        // Abstract methods
        protected abstract System.Uri BuildUploadUrl(string firmwarePath);
    }
}
