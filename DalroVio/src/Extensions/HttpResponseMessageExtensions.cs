/*
 * Builds a log text for an HTTP response. It starts with an optional title line, then "Received"
 * with the status code name, then the request method and URI when the request is known. The body
 * text comes last. If reading the body fails, the exception's own log message takes the place of
 * the body, so that failure does not escape this method.
 */
using DalroVio.Diagnostics;
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace DalroVio.Extensions
{
    /// <summary>
    /// Extends <see cref="HttpResponseMessage"/> to describe responses in logs.
    /// </summary>
    public static class HttpResponseMessageExtensions
    {
        /// <summary>
        /// Returns a HttpException message describing the action and result.
        /// </summary>
        public static string GetLogMessage(this HttpResponseMessage message, string title = null)
        {
            StringBuilder builder = new StringBuilder();

            if (title != null)
            {
                builder.Append(title);
                builder.Append(Environment.NewLine);
            }

            builder.Append("Received ");
            builder.Append(message.StatusCode);

            // The method and URI are added only when both the request and its URI exist, giving
            // for example "Received NotFound while GET " followed by the URI.
            var uri = message.RequestMessage?.RequestUri?.ToString();

            if (uri != null)
            {
                builder.Append(" while ");
                builder.Append(message.RequestMessage?.Method.Method);
                builder.Append(" ");
                builder.Append(uri);
            }

            builder.Append(": ");
            string content;
            try
            {
                // The body is read synchronously and in full.
                using var contentStream = message.Content.ReadAsStream();
                using var streamReader = new StreamReader(contentStream);
                content = streamReader.ReadToEnd();
            }
            catch (Exception exception)
            {
                content = exception.GetLogMessage("Exception while reading the content of the message");
            }

            builder.Append(content);

            return builder.ToString();
        }

    }

}
