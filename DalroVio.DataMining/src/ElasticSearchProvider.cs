using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using DalroVio.DataMining.DataModels;
using Strings;

namespace DalroVio.DataMining
{
	/// <summary>
	/// Class ElasticSearchProvider. Provides a data mining mechanism using an ELK stack APM as backend.
	/// </summary>
	/// <seealso cref="DalroVio.DataMining.IDataMiningProvider" />
	[UsedImplicitly]
	public class ElasticSearchProvider : IDataMiningProvider
	{
		/// <summary>
		/// Class EnvelopeBase.
		/// </summary>
		[Serializable]
		private class EnvelopeBase
		{
			/// <summary>
			/// The client identifier.
			/// </summary>
			public string ClientId;

			/// <summary>
			/// The UTC time stamp.
			/// </summary>
			public string Timestamp;

			/// <summary>
			/// Initializes a new instance of the <see cref="EnvelopeBase"/> class.
			/// </summary>
			/// <param name="clientId">The client identifier.</param>
			public EnvelopeBase(string clientId)
			{
				ClientId       = clientId;
				// The timestamp is taken when the envelope is built, in UTC, so all envelopes from
				// one send share nearly the same time.
				this.Timestamp = DateTime.UtcNow.ToString(StringTable.GetString40());
			}
		}

		/// <summary>
		/// Class SessionEnvelope.
		/// </summary>
		[Serializable]
		private class SessionEnvelope : EnvelopeBase
		{
			/// <summary>
			/// The operating system (full)
			/// </summary>
			public string OperatingSystem;

			/// <summary>
			/// The processor
			/// </summary>
			public string ProcessorName;

			/// <summary>
			/// The client memory
			/// </summary>
			public ulong AvailableMemory;

			/// <summary>
			/// The software version suffix
			/// </summary>
			public string SoftwareVersionSuffix;

			/// <summary>
			/// The software version
			/// </summary>
			public string SoftwareVersion;

			/// <summary>
			/// The remote entities count
			/// </summary>
			public int RemoteEntityCount;

			/// <summary>
			/// The session duration
			/// </summary>
			public string SessionDuration;

			/// <summary>
			/// Initializes a new instance of the <see cref="SessionEnvelope"/> class.
			/// </summary>
			/// <param name="informations">The tracked informations.</param>
			public SessionEnvelope(TrackedInformations informations) : base(informations.ClientUniqueID)
			{
				// Duration is computed at send time from the session start, so it grows with each
				// later send of the same instance.
				this.SessionDuration = informations.SessionDuration.ToString(StringTable.GetString43());
				this.SoftwareVersion = informations.SoftwareVersion.ToString();
				this.SoftwareVersionSuffix = informations.SoftwareVersionSuffix;
				RemoteEntityCount = informations.RemoteEntitiesData.Count;
				AvailableMemory = informations.AvailableMemory;
				this.ProcessorName = informations.Processor.Name;
				this.OperatingSystem = informations.OperatingSystem;
			}
		}

		/// <summary>
		/// Class EntityEnvelope.
		/// </summary>
		[Serializable]
		private class EntityEnvelope : EnvelopeBase
		{
			/// <summary>
			/// The model identifier
			/// </summary>
			public string ModelId;

			/// <summary>
			/// The unique identifier
			/// </summary>
			public string UniqueId;

			/// <summary>
			/// The firmware version
			/// </summary>
			public string FwVersion;

			/// <summary>
			/// Initializes a new instance of the <see cref="EntityEnvelope"/> class.
			/// </summary>
			/// <param name="clientId">The client identifier.</param>
			/// <param name="modelId">The model identifier.</param>
			/// <param name="uniqueId">The unique identifier.</param>
			/// <param name="fwVersion">The fw version.</param>
			public EntityEnvelope(string clientId, string modelId, string uniqueId, string fwVersion) : base(clientId)
			{
				ModelId = modelId;
				UniqueId = uniqueId;
				FwVersion = fwVersion;
			}
		}

		/// <summary>
		/// The server URL.
		/// </summary>
		private readonly string _serverUrl;

		/// <summary>
		/// Initializes a new instance of the <see cref="ElasticSearchProvider"/> class.
		/// </summary>
		/// <param name="serverUrl">The server URL.</param>
		public ElasticSearchProvider(string serverUrl)
		{
			// The configured URL is wrapped in a format template, so the settings string must be
			// only the part that fills the template's placeholder.
			this._serverUrl = string.Format(StringTable.GetString6(), serverUrl);
		}

		/// <summary>
		/// Sends the mined data to the server.
		/// </summary>
		/// <param name="informations">The tracked informations.</param>
		public void SendMinedData(TrackedInformations informations)
		{
			SessionEnvelope    json   = new SessionEnvelope(informations);
			StringBuilder payload = new StringBuilder();
			// Each envelope is serialized as a header line naming the resource followed by its
			// JSON line, and all are concatenated into one bulk body sent by a single request.
			payload.Append(this.UploadResource(json, StringTable.GetString7()));

			// One extra document per remote entity, each stamped with the same client id so the
			// records can be joined to the session document.
			foreach (var modelData in informations.RemoteEntitiesData)
			{
				EntityEnvelope restApi = new EntityEnvelope(informations.ClientUniqueID, modelData.ModelId,
					modelData.UniqueId, modelData.FwVersion);
				payload.Append(this.UploadResource(restApi, StringTable.GetString8()));
			}

			// The request body is written synchronously before this returns; only the wait for the
			// response is moved to the thread pool, so the caller is not blocked on the server
			// reply.
			this.Post(payload.ToString(), true);
		}

		/// <summary>
		/// Uploads json in string to a generic resource.
		/// </summary>
		/// <param name="item">The item to be converted.</param>
		/// <param name="resourceName">Name of the resource.</param>
		private string UploadResource(EnvelopeBase item, string resourceName)
		{
			// The JSON is written without indentation because every document must sit on exactly
			// one line; a trailing newline ends each entry, including the last one.
			StringBuilder uploadString = new StringBuilder();
			uploadString.Append(StringTable.GetString9());
			uploadString.Append(resourceName);
			uploadString.Append(StringTable.GetString10());
			uploadString.Append(Environment.NewLine);
			// Only public fields of the envelope are serialized, so a new field added to an
			// envelope class is sent automatically.
			uploadString.Append(JsonConvert.SerializeObject(item, Formatting.None));
			uploadString.Append(Environment.NewLine);
			return uploadString.ToString();
		}

		/// <summary>
		/// Posts the specified resource.
		/// </summary>
		private string Post(string resource, bool asyncCall)
		{
			NetworkCredential auth = new NetworkCredential(StringTable.GetString11(), StringTable.GetString12());
			HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(new Uri(this._serverUrl));
			wr.ContentType = StringTable.GetString13();
			wr.Method = StringTable.GetString14();
			wr.Credentials = auth;
			RequestState localWraper = new RequestState { Request = wr };

			// Disposing the writer closes the request stream, which must happen before GetResponse
			// is called in either branch.
			using (StreamWriter streamWriter = new StreamWriter(wr.GetRequestStream()))
			{
				streamWriter.Write(resource);
				streamWriter.Flush();
			}

			string response = string.Empty;

			// In the async branch the response body is never read and the returned string is a
			// fixed value, so callers cannot learn whether the upload succeeded.
			if (asyncCall)
			{
				ThreadPool.QueueUserWorkItem(localWraper.WaitForResponse);

				return StringTable.GetString15();
			}

			using (StreamReader streamWriter = new StreamReader(wr.GetResponse().GetResponseStream()))
			{
				response = streamWriter.ReadToEnd();
			}

			return response;
		}

		/// <summary>
		/// Holds the request so the thread-pool callback can complete it after Post has returned.
		/// </summary>
		private sealed class RequestState
		{
			/// <summary>
			/// The request.
			/// </summary>
			public HttpWebRequest Request;

			/// <summary>
			/// Waits for the response of the request.
			/// </summary>
			/// <param name="data">The data.</param>
			internal void WaitForResponse(object data)
			{
				// Upload failures are ignored here, since no caller waits on the result.
				try
				{
					using (this.Request.GetResponse())
					{
					}
				}
				catch (WebException)
				{
				}
			}
		}
	}
}
