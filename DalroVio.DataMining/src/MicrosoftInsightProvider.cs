/*
 * Sends one session's tracked information to Application Insights through a single
 * TelemetryClient. SendMinedData first sets the client's user, session and device context. It then
 * sends one trace of session properties, one exception record per stored exception, and one trace
 * for each remote entity, event, plugin and composed group. Finally it starts a background flush
 * and blocks the caller until the flush sets the shared AutoResetEvent or ten seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using DalroVio.DataMining.DataModels;
using Strings;

namespace DalroVio.DataMining
{
	/// <summary>
	/// Class MicrosoftInsightProvider. Provides a data mining mechanism using the Microsoft Application Insight as backend.
	/// </summary>
	/// <seealso cref="DalroVio.DataMining.IDataMiningProvider" />
	[UsedImplicitly]
	public class MicrosoftInsightProvider : IDataMiningProvider
	{
		/// <summary>
		/// The wait object.
		/// </summary>
		private readonly AutoResetEvent _waitObject;

		/// <summary>
		/// The client.
		/// </summary>
		private readonly TelemetryClient _telemetryClient;

		/// <summary>
		/// Initializes a new instance of the <see cref="MicrosoftInsightProvider"/> class.
		/// </summary>
		/// <param name="instrumentationKey">The instrumentation key.</param>
		public MicrosoftInsightProvider(string instrumentationKey)
		{
			this._telemetryClient = new TelemetryClient() {InstrumentationKey = instrumentationKey};
			// Starts unsignaled, so WaitOne in SendMinedData blocks until Flush sets it; being
			// auto-reset, each Set releases one wait and then resets.
			this._waitObject      = new AutoResetEvent(false);
		}

		/// <summary>
		/// Sends the mined data to the server.
		/// </summary>
		/// <param name="informations">The tracked informations.</param>
		public void SendMinedData(TrackedInformations informations)
		{
			// The context is set on the shared client before tracking, so every item sent in this
			// call carries the same user and session ids.
			this._telemetryClient.Context.User.Id                    = informations.ClientUniqueID;
			this._telemetryClient.Context.Session.Id                 = informations.SessionGuid.ToString();
			this._telemetryClient.Context.Device.OperatingSystem     = informations.OperatingSystem;
			Dictionary<string, string> telemetryData = new Dictionary<string, string>();
			// Numbers use the invariant culture, so the text sent does not depend on the client's
			// locale.
			telemetryData[StringTable.GetString16()]                   = informations.Processor.Frequency.ToString(CultureInfo.InvariantCulture);
			telemetryData[StringTable.GetString17()]                  = informations.AvailableMemory.ToString(CultureInfo.InvariantCulture);

			telemetryData[StringTable.GetString18()]           = informations.SoftwareVersion.ToString();
			telemetryData[StringTable.GetString19()]     = informations.SoftwareVersionSuffix;
			telemetryData[StringTable.GetString20()]                 = informations.ScreenResolution;
			// Duration is sent as total seconds; for example, 90 minutes becomes 5400.
			telemetryData[StringTable.GetString21()]              = informations.SessionDuration.TotalSeconds.ToString(CultureInfo.InvariantCulture);
			telemetryData[StringTable.GetString22()]                   = informations.UILanguage;

			telemetryData[StringTable.GetString23()]                 = informations.UserRegistered.ToString();
			telemetryData[StringTable.GetString24()]              = informations.IsGarsalinUser.ToString();
			telemetryData[StringTable.GetString25()] = informations.OperatingSystemLanguage;
			// Generic entries are written last, so one whose key matches a fixed key above
			// replaces that fixed value.
			foreach ((string key, string value) in informations.GenericClientData)
			{
				telemetryData[key] = value;
			}

			this._telemetryClient.TrackTrace(StringTable.GetString26(), telemetryData);

			foreach (var exception in informations.Exceptions)
			{
				this._telemetryClient.TrackException(exception);
			}

			foreach (var modelData in informations.RemoteEntitiesData)
			{
				Dictionary<string, string> remoteableData = new Dictionary<string, string>();
				remoteableData[StringTable.GetString27()]                = modelData.ModelName;
				remoteableData[StringTable.GetString28()]          = modelData.ModelId;
				remoteableData[StringTable.GetString29()]             = modelData.OriginalModelId;
				remoteableData[StringTable.GetString30()]              = modelData.BaseModelId;
				remoteableData[StringTable.GetString31()]               = modelData.BaseModelName;
				remoteableData[StringTable.GetString32()]              = modelData.UniqueId;
				remoteableData[StringTable.GetString33()]               = modelData.FwVersion;
				// Entity-specific pairs come after the fixed fields and overwrite any fixed field
				// with the same key.
				foreach (var singleData in modelData.RemoteableEntityData)
					remoteableData[singleData.Key] = singleData.Value;
				this._telemetryClient.TrackTrace(StringTable.GetString34(), remoteableData);
			}

			foreach (EventData eventDat in informations.EventsData)
			{
				var dict = eventDat.ToDictionary();
				this._telemetryClient.TrackTrace(StringTable.GetString35(), dict);
			}

			foreach (var plugin in informations.PluginsData)
			{
				Dictionary<string, string> data = new Dictionary<string, string>();
				data[StringTable.GetString36()] = plugin.Id;
				data[StringTable.GetString37()] = plugin.Name;
				foreach (var pluginData in plugin.Data)
					data[pluginData.Key] = pluginData.Value;
				this._telemetryClient.TrackTrace(StringTable.GetString38(), data);
			}

			foreach (var (group, dict) in informations.GenericComposedData)
			{
				// The group's read-only entries are copied into a new mutable dictionary, the form
				// TrackTrace accepts.
				this._telemetryClient.TrackTrace(group, new Dictionary<string, string>(dict));
			}

			var cancellationTokenSource = new CancellationTokenSource();
			// Flush runs on a worker task; the token only stops a task that has not yet started,
			// not a flush already under way.
			Task.Factory.StartNew(this.Flush, cancellationTokenSource.Token);
			// This fixed pause makes every call take at least one second before waiting.
			Thread.Sleep(1000);
			// Waits up to ten seconds for Flush to signal; the result is not checked, so a slow
			// flush keeps running after this method returns.
			this._waitObject.WaitOne(TimeSpan.FromSeconds(10));
			cancellationTokenSource.Cancel();
		}


		/// <summary>
		/// Flushes this instance.
		/// </summary>
		private void Flush()
		{
			this._telemetryClient.Flush();
			// Releases the waiting SendMinedData once the client's buffered telemetry has been
			// flushed.
			this._waitObject.Set();
		}
	}
}
