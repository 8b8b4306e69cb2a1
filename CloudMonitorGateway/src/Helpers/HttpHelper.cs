using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace CloudMonitorGateway.Helpers
{
    /// <summary>
    /// Moves a device's files (logs, diagnostics) to the upload urls the cloud hands in.
    /// </summary>
    public static class HttpHelper
    {
        private static readonly HttpClient m_client = new HttpClient();

        /// <summary>
        /// The whole file, read into memory; an error status throws.
        /// </summary>
        public static async Task<Stream> GetFileAsync(string url)
        {
            using var response = await m_client.GetAsync(url);
            response.EnsureSuccessStatusCode();
            var content = new MemoryStream();
            await response.Content.CopyToAsync(content);
            content.Position = 0;
            return content;
        }

        /// <summary>
        /// Posts the content as a multipart form field named fieldName, with the given headers;
        /// an error status throws.
        /// </summary>
        public static async Task PostFileAsync(string url, Stream content, Dictionary<string, string> headers, string fieldName)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, url);
            if (headers != null)
            {
                foreach (var (name, value) in headers)
                {
                    request.Headers.TryAddWithoutValidation(name, value);
                }
            }

            using var form = new MultipartFormDataContent();
            form.Add(new StreamContent(content), fieldName, fieldName);
            request.Content = form;
            using var response = await m_client.SendAsync(request);
            response.EnsureSuccessStatusCode();
        }
    }
}
