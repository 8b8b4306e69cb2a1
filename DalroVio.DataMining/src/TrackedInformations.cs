using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalroVio.DataMining.DataModels;
using DalroVio.Diagnostics;
using DalroVio.Extensions;
using Strings;

namespace DalroVio.DataMining
{
	/// <summary>
	/// Class TrackedInformations.
	/// </summary>
	[UsedImplicitly]
	public class TrackedInformations
	{
		/// <summary>
		/// Queue maximum entries.
		/// </summary>
		private const int MaxQueueEntries = 200;

		/// <summary>
		/// The events queue.
		/// </summary>
		[NotNull]
		private readonly List<EventData> _eventsQueue;

		/// <summary>
		/// The exception queue.
		/// </summary>
		[NotNull]
		private readonly List<Exception> _exceptionQueue;

		/// <summary>
		/// The generic client data.
		/// </summary>
		[NotNull]
		private readonly Dictionary<string, string> _genericClientData;

		/// <summary>
		/// The generic composed data
		/// </summary>
		[NotNull]
		[ItemNotNull]
		private readonly List<(string groupId, IReadOnlyDictionary<string, string> dict)> _genericComposedData;

		/// <summary>
		/// The plugin queue.
		/// </summary>
		[NotNull]
		private readonly List<PluginData> _pluginQueue;

		/// <summary>
		/// The remote entities queue.
		/// </summary>
		[NotNull]
		private readonly List<RemoteEntityData> _remoteEntitiesQueue;

		/// <summary>
		/// The session start time.
		/// </summary>
		private readonly DateTime _sessionStartTime;

		/// <summary>
		/// The software version.
		/// </summary>
		private readonly Version _softwareVersion;

		/// <summary>
		/// The software version suffix.
		/// </summary>
		[CanBeNull]
		private readonly string _softwareVersionSuffix;

		/// <summary>
		/// The unique identifier.
		/// </summary>
		[NotNull]
		private readonly string _uniqueId;

		/// <summary>
		/// The client operating system.
		/// </summary>
		[NotNull]
		private readonly string _operatingSystem;

		/// <summary>
		/// The processor info
		/// </summary>
		[NotNull]
		private readonly ProcessorInfo _processorInfo;

		/// <summary>
		/// The available memory
		/// </summary>
		private readonly ulong _availableMemory;

		/// <summary>
		/// The session identifier
		/// </summary>
		[NotNull]
		private readonly Guid _sessionId;

		/// <summary>
		/// Indicates whether this instance is a registered user.
		/// </summary>
		private bool _isRegisteredUser;

		/// <summary>
		/// Indicates whether this instance is a Garsalin user.
		/// </summary>
		private bool _isGarsalinUser;

		/// <summary>
		/// The screen resolution
		/// </summary>
		[NotNull]
		private readonly string _screenResolution;

		/// <summary>
		/// The operating system language
		/// </summary>
		[NotNull]
		private readonly string _operatingSystemLanguage;

		/// <summary>
		/// The language
		/// </summary>
		[CanBeNull]
		private string _uiLanguage;

		/// <summary>
		/// The remote entities data
		/// </summary>
		[NotNull]
		[ItemNotNull]
		private readonly IReadOnlyList<RemoteEntityData> _remoteEntitiesData;

		/// <summary>
		/// The events data
		/// </summary>
		[NotNull]
		[ItemNotNull]
		private readonly IReadOnlyList<EventData> _eventsData;

		/// <summary>
		/// The exceptions
		/// </summary>
		[NotNull]
		[ItemNotNull]
		private readonly IReadOnlyList<Exception> _exceptions;

		/// <summary>
		/// The plugins data
		/// </summary>
		[NotNull]
		[ItemNotNull]
		private readonly IReadOnlyList<PluginData> _pluginsData;

		/// <summary>
		/// The generic client data of the client
		/// </summary>
		/// <value>
		/// The generic client data.
		/// </value>
		[NotNull]
		[ItemNotNull]
		public IReadOnlyDictionary<string, string> GenericClientData { get; }

		/// <summary>
		/// The generic composed data
		/// </summary>
		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<(string groupId, IReadOnlyDictionary<string, string> dict)> GenericComposedData { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="TrackedInformations" /> class.
		/// </summary>
		/// <param name="clientUniqueId">The client unique identifier.</param>
		/// <param name="softwareVersion">The software version.</param>
		/// <param name="versionSuffix">The version suffix.</param>
		/// <param name="processorsInfo">The processors informations.</param>
		/// <param name="memoryInfo">The memory information.</param>
		/// <param name="screenInfo">The screen information.</param>
		public TrackedInformations(string clientUniqueId, Version   softwareVersion, [CanBeNull] string versionSuffix,
								   [NotNull]  List<ProcessorInfo>   processorsInfo, MemoryInfo memoryInfo, ScreenInfo screenInfo)
		{
			// Each public collection is a read-only view over a private list, so consumers see
			// later additions without being able to modify them.
			this._eventsQueue = new List<EventData>();
			this._exceptionQueue = new List<Exception>();
			this._remoteEntitiesQueue = new List<RemoteEntityData>();
			this._pluginQueue = new List<PluginData>();
			this._genericClientData = new Dictionary<string, string>();
			this._genericComposedData = new List<(string groupId, IReadOnlyDictionary<string, string> dict)>();
			this.GenericComposedData = this._genericComposedData.AsReadOnly();
			this.GenericClientData = this._genericClientData.AsReadOnly();
			this._eventsData = this._eventsQueue.AsReadOnly();
			this._exceptions = this._exceptionQueue.AsReadOnly();
			this._remoteEntitiesData = this._remoteEntitiesQueue.AsReadOnly();
			this._pluginsData = this._pluginQueue.AsReadOnly();
			this._uniqueId = clientUniqueId;
			// A new session id and start time are created per instance; one instance represents
			// one session.
			this._sessionId = Guid.NewGuid();
			this._sessionStartTime = DateTime.Now;
			this._operatingSystem = EnvironmentInfo.GetOperatingSystemDescription();
			// Only the first processor is reported; an empty list yields the NotFound placeholder
			// instead of null.
			this._processorInfo = processorsInfo.FirstOrDefault() ?? ProcessorInfo.NotFound;
			this._operatingSystemLanguage = CultureInfo.InstalledUICulture.Name;
			this.UILanguage = CultureInfo.CurrentCulture.Name;
			// Total physical memory is stored under the available memory name, and the value is
			// read once here.
			this._availableMemory = memoryInfo.TotalPhysicalMemory;
			this._softwareVersion = softwareVersion;
			// The suffix stays null when none is given; otherwise one substring is replaced before
			// it is stored.
			this._softwareVersionSuffix = versionSuffix?.Replace(StringTable.GetString0(), StringTable.GetString1());
			// Width and height use invariant culture so the joined string does not depend on the
			// client's number format.
			this._screenResolution = screenInfo.PrimaryScreenWidth.ToString(CultureInfo.InvariantCulture) + StringTable.GetString2() +
									 screenInfo.PrimaryScreenHeight.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Software version.
		/// </summary>
		/// <value>The version.</value>
		[PublicAPI]
		public Version SoftwareVersion => this._softwareVersion;

		/// <summary>
		/// Software version suffix.
		/// </summary>
		/// <value>The version suffix.</value>
		[PublicAPI]
		public string SoftwareVersionSuffix => this._softwareVersionSuffix;

		/// <summary>
		/// Gets the client unique ID.
		/// </summary>
		/// <value>The client unique ID</value>
		[PublicAPI]
		public string ClientUniqueID => this._uniqueId;

		/// <summary>
		/// Gets the client operating system.
		/// </summary>
		/// <value>The client operating system.</value>
		[PublicAPI]
		public string OperatingSystem => this._operatingSystem;

		/// <summary>
		/// Gets the client processor informations.
		/// </summary>
		/// <value>The client processor informations.</value>
		[PublicAPI]
		public ProcessorInfo Processor => this._processorInfo;

		/// <summary>
		/// Gets the client total physical memory.
		/// </summary>
		/// <value>The client total physical memory.</value>
		[PublicAPI]
		public ulong AvailableMemory => this._availableMemory;

		/// <summary>
		/// Gets the session duration of the client.
		/// </summary>
		/// <value>The session duration of the client.</value>
		[PublicAPI]
		public TimeSpan SessionDuration => DateTime.Now - this._sessionStartTime;

		/// <summary>
		/// Gets the client session GUID.
		/// </summary>
		/// <value>The client session GUID.</value>
		[PublicAPI]
		public Guid SessionGuid => this._sessionId;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is registered user.
		/// </summary>
		/// <value><c>true</c> if this instance is registered user; otherwise, <c>false</c>.</value>
		[PublicAPI]
		public bool UserRegistered
		{
			get => this._isRegisteredUser;
			set => this._isRegisteredUser = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is Garsalin user.
		/// </summary>
		/// <value><c>true</c> if this instance is Garsalin user; otherwise, <c>false</c>.</value>
		[PublicAPI]
		public bool IsGarsalinUser
		{
			get => this._isGarsalinUser;
			set => this._isGarsalinUser = value;
		}

		/// <summary>
		/// Gets the screen resolution of the client.
		/// </summary>
		/// <value>The screen resolution of the client.</value>
		[PublicAPI]
		public string ScreenResolution => this._screenResolution;

		/// <summary>
		/// Gets the operating system language.
		/// </summary>
		/// <value>The operating system language.</value>
		[NotNull]
		[PublicAPI]
		public string OperatingSystemLanguage => this._operatingSystemLanguage;

		/// <summary>
		/// Gets or sets the UI language of the client.
		/// </summary>
		/// <value>The UI language of the client.</value>
		[CanBeNull]
		public string UILanguage
		{
			get => this._uiLanguage;
			set => this._uiLanguage = value;
		}

		/// <summary>
		/// Gets the remote entities data.
		/// </summary>
		/// <value>RemoteEntitiesData.</value>
		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<RemoteEntityData> RemoteEntitiesData => this._remoteEntitiesData;

		/// <summary>
		/// Gets the events data.
		/// </summary>
		/// <value>EventsData.</value>
		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<EventData> EventsData => this._eventsData;

		/// <summary>
		/// Gets the exceptions.
		/// </summary>
		/// <value>The exceptions.</value>
		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<Exception> Exceptions => this._exceptions;

		/// <summary>
		/// Gets the plugins data.
		/// </summary>
		/// <value>The plugins data.</value>
		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<PluginData> PluginsData => this._pluginsData;

		/// <summary>
		/// Adds an event data.
		/// </summary>
		/// <param name="eventData">The event data.</param>
		public void AddEventData(EventData eventData)
		{
			// Bounded at 200 entries: when full, the oldest event is dropped so the newest 200 are
			// kept; RemoveAt(0) shifts the whole list.
			if (this._eventsQueue.Count >= MaxQueueEntries)
				this._eventsQueue.RemoveAt(0);
			this._eventsQueue.Add(eventData);
		}

		/// <summary>
		/// Adds an exception.
		/// </summary>
		/// <param name="ex">The ex.</param>
		public void AddException(Exception ex)
		{
			// Same 200-entry bound as events; with 200 stored, the 201st exception evicts the
			// first one added.
			if (this._exceptionQueue.Count >= MaxQueueEntries)
				this._exceptionQueue.RemoveAt(0);
			this._exceptionQueue.Add(ex);
		}

		/// <summary>
		/// Adds an arbitrary generic client data.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void AddGenericClientData([NotNull] string key, [NotNull] string value)
		{
			// The first value for a key wins; later values for the same key are not stored.
			this._genericClientData.AddIfNotExist(key, value);
		}

		/// <summary>
		/// Adds the generic composed data.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <param name="value">The value.</param>
		public void AddGenericComposedData([NotNull] string group, [NotNull] Dictionary<string, string> value)
		{
			// Groups are not de-duplicated; adding the same group twice sends two traces.
			this._genericComposedData.Add((group, value.AsReadOnly()));
		}

		/// <summary>
		/// Adds plugin data.
		/// </summary>
		/// <param name="data">The data.</param>
		public void AddPluginData([NotNull] PluginData data)
		{
			// Plugins are unique by Id; a second entry with an existing Id is ignored even if its
			// data differs.
			if (this._pluginQueue.Any(d => d.Id == data.Id))
				return;
			this._pluginQueue.Add(data);
		}

		/// <summary>
		/// Adds a remote entity data.
		/// </summary>
		/// <param name="remoteEntityData">The remote entity data.</param>
		public void AddRemoteEntityData([NotNull] RemoteEntityData remoteEntityData)
		{
			// Entities are unique by UniqueId; the first registration is kept and later ones are
			// discarded.
			if (this._remoteEntitiesQueue.Any(d => d.UniqueId == remoteEntityData.UniqueId))
				return;
			this._remoteEntitiesQueue.Add(remoteEntityData);
		}
	}
}
