/*
 * Decodes an HTTP response from a byte range into a message id, a status code and UTF-8 text, and
 * accepts it only when that text parses as a JSON object or array. OnDecode unwraps the bytes
 * through HttpLinkManager.DeEncapsulate, stores the three parts, then checks the text with
 * IsValidJson. ReferenceId simply mirrors MessageId.
 */
using System;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using DalroVio.Extensions;
using DalroVio.Network.Messages;

namespace DalroVio.Network.Abstraction.Http
{
	/// <summary>
	///     Incoming HTTP response message.
	/// </summary>
	public class HttpIncomingMessage : ResponseMessage
	{
		public string JsonContent { get; private set; }

		private string m_messageId;

		public override string MessageId => m_messageId;

		public override string ReferenceId => MessageId;

		/// <summary>
		///     Gets the HTTP status code.
		/// </summary>
		public HttpStatusCode StatusCode { get; private set; }

		public HttpIncomingMessage(int priority, byte[] buffer, int offset, int count)
			: base(priority, buffer, offset, count)
		{
			// The body runs after the base constructor, so values already stored during it are
			// kept; any still null become empty strings, so ToString and callers never see null.
			if (JsonContent == null)
			{
				JsonContent = string.Empty;
			}

			if (m_messageId == null)
			{
				m_messageId = string.Empty;
			}
		}

		protected static bool IsValidJson(string strInput)
		{
			if (string.IsNullOrWhiteSpace(strInput))
				return false;
			else
				strInput = strInput.Trim();
			// A bracket check first rejects scalars and fragments such as "42" or "{a" without
			// parsing; only text wrapped in {} or [] reaches JToken.Parse, and any parse failure
			// returns false instead of throwing.
			if ((strInput.StartsWith("{", StringComparison.Ordinal) && strInput.EndsWith("}", StringComparison.Ordinal)) || //For object
				(strInput.StartsWith("[", StringComparison.Ordinal) && strInput.EndsWith("]", StringComparison.Ordinal))) //For array
			{
				try
				{
					JToken.Parse(strInput);
					return true;
				}
				catch (Newtonsoft.Json.JsonReaderException jex)
				{
					//Exception in parsing json
					Console.WriteLine(jex.Message);
					return false;
				}
				catch (Exception ex) //some other exception
				{
					Console.WriteLine(ex.ToString());
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		protected override bool OnDecode(byte[] buffer, int offset, int count, out string sourceId)
		{
			sourceId = "80085";
			if (!HttpLinkManager.DeEncapsulate(buffer, offset, count, out var type, out var messageId, out var statusCode, out var data))
			{
				return false;
			}

			m_messageId = messageId;
			StatusCode = statusCode;
			JsonContent = Encoding.UTF8.GetString(data);
			// The fields are filled even when validation fails, so a rejected message still
			// exposes its id, status and raw text.
			return IsValidJson(JsonContent); 
		}

		public override string ToString()
		{
			return $"{m_messageId} - {(int)StatusCode} {StatusCode} - {JsonContent}";
		}
	}
}
