/*
 * Uploads files to a device over HTTP as multipart form posts and decides success from the
 * device's JSON reply. Callers name a URL path; HttpUploadFileByUrlPath prefixes it with the base
 * URL taken from the entity's CommunicationId. HttpUploadFile then posts the form fields and the
 * file, and reads the body as a JSON object of named results. The upload counts as done only if
 * that object holds at least one nested result and every one has success set. HttpReboot builds a
 * reboot file in a temp path and hands it to a separate upload helper.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.PrivateSecurity;
using DalroVio.SpeakerPreset;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.Flexa.Helpers;

public static class HttpHelper
{
	/// <summary>
	/// One nested result object from the upload reply, filled by Newtonsoft's ToObject.
	/// </summary>
	private class FlexaWebResponse
	{
		public string description;

		public string filename;

		public bool success;

		public override string ToString()
		{
			return $"Filename: {filename}; Succeded :{success}; Description: {description};";
		}
	}

	/// <summary>
	/// Returns false when the text is not a JSON object, deserializes to null (for example the
	/// literal null) or throws; exceptions are logged with the raw text. An object with no nested
	/// objects still returns true, with an empty dictionary.
	/// </summary>
	private static bool tryGetFlexaResponses(string jsonResponse, out Dictionary<string, FlexaWebResponse> responses)
	{
		responses = null;
		try
		{
			if (!(JsonConvert.DeserializeObject(jsonResponse, typeof(Dictionary<string, object>)) is Dictionary<string, object> dictionary))
			{
				return false;
			}
			// Only values that are themselves JSON objects are kept, so plain top-level values
			// such as strings or numbers are dropped. For {"a":{"success":true},"n":1}, only key
			// "a" survives.
			responses = (from x in dictionary
				where x.Value is Newtonsoft.Json.Linq.JObject
				select x).ToDictionary((KeyValuePair<string, object> k) => k.Key, (KeyValuePair<string, object> k) => (FlexaWebResponse)(k.Value as Newtonsoft.Json.Linq.JObject)!.ToObject(typeof(FlexaWebResponse)));
			return true;
		}
		catch (Exception ex)
		{
			LogManager.WriteError($"Exception on parse response as FlexaWebResponse: \n{jsonResponse}\nException: \n{ex.GetLogMessage()}");
		}
		return false;
	}

	public static string GetBaseHttpUrl(this RemoteableEntity entity)
	{
		string[] array = entity.CommunicationId.Split('_', ':');
		return "http://" + array[2];
	}

	/// <summary>
	/// Returns false without uploading anything if the reboot file cannot be created in the temp
	/// path.
	/// </summary>
	public static bool HttpReboot(Flexa flexa, uint timeout)
	{
		string uniqueTempFileName = DalroVio.IO.TempManager.GetUniqueTempFileName(".tmp");
		if (!Cypher.CreateFlexaReboot(timeout, uniqueTempFileName, flexa.Model.ManufacturerId, flexa.Model.FirmwareModelFamilyCode))
		{
			return false;
		}
		return FaspkHelper.UploadFpspkLibraryUpdate(flexa, uniqueTempFileName, 3);
	}

	/// <summary>
	/// The timeout is in milliseconds, so the default 100000 is 100 seconds. A missing file returns
	/// false before any request is sent. Exceptions are logged and return false, and so does a null
	/// nvc.
	/// </summary>
	public static bool HttpUploadFile(string url, string file, string paramName, string contentType, NameValueCollection nvc, int timeout = 100000, IPAddress localAddress = null)
	{
		if (!File.Exists(file))
		{
			return false;
		}
		try
		{
			using HttpClient httpClient = HttpClientFactory.CreatePermissive(localAddress, TimeSpan.FromMilliseconds(timeout));
			using MultipartFormDataContent multipartFormDataContent = new MultipartFormDataContent();
			// Each name/value pair becomes its own text part, placed before the file part.
			foreach (string key in nvc.Keys)
			{
				multipartFormDataContent.Add(new StringContent(nvc[key]), key);
			}
			StreamContent content = new StreamContent(File.OpenRead(file));
			content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);
			// paramName is the form field name; the part's file name always comes from the path.
			multipartFormDataContent.Add(content, paramName, Path.GetFileName(file));
			using HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, url)
			{
				Content = multipartFormDataContent
			};
			// Asks the server to close the connection after answering instead of keeping it open.
			httpRequestMessage.Headers.ConnectionClose = true;
			using HttpResponseMessage httpResponseMessage = httpClient.Send(httpRequestMessage);
			if (!httpResponseMessage.IsSuccessStatusCode)
			{
				LogManager.WriteError($"exception on get response:{Environment.NewLine}the upload of '{Path.GetFileName(file)}' answered {(int)httpResponseMessage.StatusCode} {httpResponseMessage.ReasonPhrase}");
				return false;
			}
			using Stream stream = httpResponseMessage.Content.ReadAsStream();
			using StreamReader streamReader = new StreamReader(stream);
			string responseText = streamReader.ReadToEnd();
			if (string.IsNullOrWhiteSpace(responseText))
			{
				return false;
			}
			LogManager.WriteTrace("HTTPUpload response:" + Environment.NewLine + responseText);
			if (!tryGetFlexaResponses(responseText, out Dictionary<string, FlexaWebResponse> responses))
			{
				return false;
			}
			// For {"a":{"success":true},"b":{"success":false}} the result is false. An empty
			// result set is also false.
			if (responses.Any())
			{
				return responses.All((KeyValuePair<string, FlexaWebResponse> element) => element.Value.success);
			}
			return false;
		}
		catch (Exception ex)
		{
			LogManager.WriteError("exception on get response:" + Environment.NewLine + ex.Message);
			return false;
		}
	}

	/// <summary>
	/// Swaps a null nvc for an empty collection, since HttpUploadFile enumerates its keys. It also
	/// catches failures in building the URL, such as a malformed CommunicationId, and returns
	/// false.
	/// </summary>
	public static bool HttpUploadFileByUrlPath(this RemoteableEntity entity, string urlPath, string file, string paramName, int timeout = 100000, string contentType = "application/octet-stream", NameValueCollection nvc = null)
	{
		try
		{
			string baseHttpUrl = entity.GetBaseHttpUrl();
			string url = baseHttpUrl + urlPath;
			if (nvc == null)
			{
				nvc = new NameValueCollection();
			}
			return HttpUploadFile(url, file, paramName, contentType, nvc, timeout, entity.GetLocalCommunicationAddress());
		}
		catch (Exception ex)
		{
			LogManager.WriteError("exception:" + Environment.NewLine + ex.Message);
		}
		return false;
	}

	public static bool UploadAudioFile(Flexa flexa, string filePath, string fileName = "")
	{
		string paramName = (string.IsNullOrWhiteSpace(fileName) ? Path.GetFileName(filePath) : fileName);
		// Uses 600000 ms, which is ten minutes, instead of the 100-second default.
		return flexa.HttpUploadFileByUrlPath("/audiofiles/upload", filePath, paramName, 600000);
	}

	public static bool UploadSpeakerPreset(Flexa flexa, string filePath, string fileName = "")
	{
		string paramName = (string.IsNullOrWhiteSpace(fileName) ? Path.GetFileName(filePath) : fileName);
		// The field name is cleaned by ReplaceBadChars and any backslashes become underscores; the
		// file name sent with the part is still the original one.
		paramName = SpeakerV2Common.ReplaceBadChars(paramName, keepIpV4: false).Replace("\\", "_");
		return flexa.HttpUploadFileByUrlPath("/sp/upload/flash", filePath, paramName, 100000);
	}
}
