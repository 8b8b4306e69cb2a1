using System.Xml.Serialization;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;
using DalroVio.FirmwareUpdate.EventsArgs;
using DalroVio.FirmwareUpdate.Model;
using DalroVio.IO;
using DalroVio.PrivateSecurity;
using DalroVio.Versioning;
using FirmwareAutoUpdateFeedCommon;
using Directory = DalroVio.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.FirmwareUpdate;

/// <summary>
/// Keeps the newest firmware of every known device model: reads the models' feeds, downloads the
/// firmware files they list and decrypts them for the update.
/// </summary>
public class FirmwareDownloadManager : PropertyChangedBase
{
	#region Singleton implementation

	private static readonly object m_istanceLocker = new();

	private static FirmwareDownloadManager? m_istance;

	public static FirmwareDownloadManager Istance
	{
		get
		{
			if (m_istance == null)
			{
				lock (m_istanceLocker)
				{
					m_istance ??= new FirmwareDownloadManager();
				}
			}

			return m_istance;
		}
	}

	#endregion Singleton implementation

	private const string FEED_FILENAME = "Firmwares.xml";
	private const string KNOWN_DEVICES_FILENAME = "KnownDevices.xml";
	private const int GC_DAYS_FOR_KNOWN_DEVICES = 90;

	public event EventHandler<FeedFileLoadedEventArgs>? FeedFileLoaded;
	public event EventHandler<FirmwareDownloadStartedEventArgs>? FirmwareDownloadsStarted;
	public event EventHandler<FirmwareDownloadProgressEventArgs>? FirmwareDownloadsProgress;
	public event EventHandler? FirmwareDownloadsCompleted;

	private readonly object m_locker = new();
	private readonly FwDownloadHelper m_fwDownloadHelper;
	/// <summary>The newest firmware offered for each known model.</summary>
	private readonly Dictionary<string, DownloadableFwInfo> m_latestFirmwares = new(StringComparer.OrdinalIgnoreCase);
	/// <summary>Every feed entry of each known model (the bad firmwares among them).</summary>
	private readonly Dictionary<string, List<FwVersionDetails>> m_feedEntries = new(StringComparer.OrdinalIgnoreCase);
	private readonly Dictionary<string, KnownDeviceInfo> m_knownDevices = new(StringComparer.OrdinalIgnoreCase);
	/// <summary>Feeds being checked: their url and the models they are read for.</summary>
	private readonly Dictionary<string, List<string>> m_checkingFeeds = new();
	/// <summary>Progress of the running downloads, by model.</summary>
	private readonly Dictionary<string, int> m_downloadsProgress = new(StringComparer.OrdinalIgnoreCase);

	private bool m_canDoCheck;
	private bool m_isDownloadingNewFirmwares;
	private VersionType m_firmwareUpdateVersionType;

	/// <summary>A check may start: the manager is initialized and no check or download runs.</summary>
	public bool CanDoCheck
	{
		get => m_canDoCheck;
		private set => SetPropertyValueWithPropertyEvents(value, ref m_canDoCheck);
	}

	public bool IsDownloadingNewFirmwares
	{
		get => m_isDownloadingNewFirmwares;
		private set => SetPropertyValueWithPropertyEvents(value, ref m_isDownloadingNewFirmwares);
	}

	/// <summary>The release channel whose feeds the models read.</summary>
	public VersionType FirmwareUpdateVersionType
	{
		get => m_firmwareUpdateVersionType;
		set => SetPropertyValueWithPropertyEvents(value, ref m_firmwareUpdateVersionType);
	}

	private string KnownDevicesFilePath => Path.Combine(m_fwDownloadHelper.DownloadFwDir, KNOWN_DEVICES_FILENAME);

	private FirmwareDownloadManager()
	{
		m_firmwareUpdateVersionType = VersionHandler.Type;
		m_fwDownloadHelper = new FwDownloadHelper(Path.Combine(
			EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Garsalin", "Armonia", "FwUpdates"));
		m_fwDownloadHelper.CheckCompleted += fwDownloadHelper_CheckCompleted;
		m_fwDownloadHelper.DownloadProgress += fwDownloadHelper_DownloadProgress;
		m_fwDownloadHelper.DownloadCompleted += fwDownloadHelper_DownloadCompleted;
	}

	#region Events recall

	private void fwDownloadHelper_CheckCompleted(FwDownloadHelper obj, FwDownloadHelper.CheckCompletedEventArgs e)
	{
		List<string>? models;
		lock (m_locker)
		{
			m_checkingFeeds.Remove(e.SourceFeedUrl, out models);
		}

		if (e.Success && e.DownloadedFeedPath != null)
		{
			LogManager.WriteInformation("Firmware feed {0} downloaded", e.SourceFeedUrl);
			foreach (string model in models ?? new List<string>())
				loadFeedFile(e.DownloadedFeedPath, model);
		}
		else
		{
			LogManager.WriteWarning(e.ErrorException?.GetLogMessage($"Check of firmware feed {e.SourceFeedUrl} failed") ??
			                        $"Check of firmware feed {e.SourceFeedUrl} failed");
		}

		bool allChecked;
		lock (m_locker)
		{
			allChecked = m_checkingFeeds.Count == 0;
		}

		if (allChecked)
			downloadNewFirmwaresIfNeeded();
	}

	private void fwDownloadHelper_DownloadProgress(FwDownloadHelper obj, FwDownloadHelper.DownloadProgressEventArgs e)
	{
		double total;
		lock (m_locker)
		{
			m_downloadsProgress[e.Model] = e.Percentage;
			total = m_downloadsProgress.Values.Average();
		}

		FirmwareDownloadsProgress?.Invoke(this, new FirmwareDownloadProgressEventArgs(total));
	}

	private void fwDownloadHelper_DownloadCompleted(FwDownloadHelper obj, FwDownloadHelper.DownloadCompletedEventArgs e)
	{
		bool allCompleted;
		lock (m_locker)
		{
			if (m_latestFirmwares.TryGetValue(e.Model, out DownloadableFwInfo? info))
			{
				info.FilePathLocal = e.Success ? e.FilePath : null;
				info.DecryptedFilePathLocal = null;
				info.IsDownloadFinished = true;
			}

			if (e.Success)
				LogManager.WriteInformation("Firmware for {0} downloaded in {1}", e.Model, e.FilePath);
			else
				LogManager.WriteWarning("Error downloading firmware for model {0}", e.Model);

			m_downloadsProgress[e.Model] = 100;
			allCompleted = m_latestFirmwares.Values.All(x => x.IsDownloadFinished);
			if (allCompleted)
			{
				m_downloadsProgress.Clear();
				IsDownloadingNewFirmwares = false;
				CanDoCheck = true;
			}
		}

		if (allCompleted)
			FirmwareDownloadsCompleted?.Invoke(this, EventArgs.Empty);
	}

	#endregion Events recall

	/// <summary>
	/// Reads the list of known models and their last downloaded feeds and firmwares; checks may
	/// start afterwards.
	/// </summary>
	public void Initialize()
	{
		Directory.Ensure(m_fwDownloadHelper.DownloadFwDir);
		List<KnownDeviceInfo> devices = loadKnownDevices();

		foreach (KnownDeviceInfo device in devices.Where(x => File.Exists(x.FeedLocalPath)))
			loadFeedFile(device.FeedLocalPath, device.Id);

		lock (m_locker)
		{
			foreach (DownloadableFwInfo info in m_latestFirmwares.Values)
				info.IsDownloadFinished = isDownloaded(info);
		}

		CanDoCheck = true;
	}

	/// <summary>
	/// Downloads the feeds of <paramref name="models" /> and then the firmwares newer than the ones
	/// already downloaded. Nothing starts while another check or download runs.
	/// </summary>
	public void CheckUpdateAvailability(IEnumerable<IProvideFirmwareFeedInfo> models)
	{
		var feeds = new Dictionary<string, List<string>>();
		foreach (IProvideFirmwareFeedInfo model in models)
		{
			string id = model.FirmwareModelIdentifier;
			string url = model.FirmwareUpdateFeedUrl;
			if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(url))
				continue;

			if (!feeds.TryGetValue(url, out List<string>? ids))
				feeds[url] = ids = new List<string>();
			if (!ids.Contains(id, StringComparer.OrdinalIgnoreCase))
				ids.Add(id);
		}

		var feedPaths = new Dictionary<string, string>();
		lock (m_locker)
		{
			if (!CanDoCheck || IsDownloadingNewFirmwares || feeds.Count == 0)
				return;

			CanDoCheck = false;
			foreach (var feed in feeds)
			{
				// One download a feed, into the folder of its first model
				string feedPath = Path.Combine(m_fwDownloadHelper.DownloadFwDir, feed.Value[0], FEED_FILENAME);
				feedPaths[feed.Key] = feedPath;
				m_checkingFeeds[feed.Key] = feed.Value;
				foreach (string id in feed.Value)
					m_knownDevices[id] = new KnownDeviceInfo(id, DateTime.Now, feedPath);
			}

			saveKnownDevices();
		}

		LogManager.WriteInformation("Checking {0} firmware feeds", feeds.Count);
		foreach (var feed in feedPaths)
			m_fwDownloadHelper.CheckUpdateFileAsync(feed.Key, feed.Value);
	}

	/// <summary>The newest firmware offered for the model, NULL when none is known.</summary>
	public DownloadableFwInfo? GetFirmwareInfo(string firmwareModelIdentifier)
	{
		lock (m_locker)
		{
			return m_latestFirmwares.TryGetValue(firmwareModelIdentifier, out DownloadableFwInfo? info) ? info : null;
		}
	}

	/// <summary>The model's feed lists the firmware version <paramref name="firmwareVersionString" /> as bad.</summary>
	public bool IsBadFirmware(string firmwareModelIdentifier, string firmwareVersionString)
	{
		if (!FirmwareVersion.TryParse(firmwareVersionString, out FirmwareVersion version))
			return false;

		lock (m_locker)
		{
			return m_feedEntries.TryGetValue(firmwareModelIdentifier, out List<FwVersionDetails>? entries) &&
			       entries.Any(x => x.IsBad && FirmwareVersion.TryParse(x.Version, out FirmwareVersion bad) && bad == version);
		}
	}

	/// <summary>
	/// Writes the downloaded firmware of the model, decrypted where <paramref name="isFirmwareFileEncrypt" />
	/// (else as it is), into a temporary file to send to the devices; its path, NULL when there is
	/// no downloaded firmware or it can't be decrypted. <see cref="ClearDecryptedFirmwares" /> deletes it.
	/// </summary>
	public string? DecryptFirmware(string firmwareModelIdentifier, FirmwareUpdateType firmwareUpdateType, bool isFirmwareFileEncrypt)
	{
		DownloadableFwInfo? info = GetFirmwareInfo(firmwareModelIdentifier);
		string? filePath = info?.FilePathLocal;
		if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
			return null;

		if (!string.IsNullOrEmpty(info!.DecryptedFilePathLocal) && File.Exists(info.DecryptedFilePathLocal))
			return info.DecryptedFilePathLocal;

		string decryptedPath = Path.Combine(TempManager.GetTempFolder(),
			$"{firmwareModelIdentifier}_{Path.GetFileNameWithoutExtension(filePath)}.dec{Path.GetExtension(filePath)}");
		LogManager.WriteInformation("Preparing {0} firmware {1} ({2} update) in {3}", firmwareModelIdentifier, filePath,
			firmwareUpdateType, decryptedPath);
		try
		{
			bool success = isFirmwareFileEncrypt
				? Cypher.DecryptFirmware(firmwareModelIdentifier, filePath, decryptedPath)
				: DalroVio.IO.File.TryCopy(filePath, decryptedPath, true);
			return success ? decryptedPath : null;
		}
		catch (Exception ex)
		{
			LogManager.WriteWarning(ex.GetLogMessage($"Firmware {filePath} can't be decrypted"));
			return null;
		}
	}

	/// <summary>Deletes the decrypted firmware files.</summary>
	public void ClearDecryptedFirmwares()
	{
		lock (m_locker)
		{
			foreach (DownloadableFwInfo info in m_latestFirmwares.Values.Where(x => !string.IsNullOrEmpty(x.DecryptedFilePathLocal)))
			{
				if (DalroVio.IO.File.TryDelete(info.DecryptedFilePathLocal!))
					info.DecryptedFilePathLocal = null;
			}
		}
	}

	private void downloadNewFirmwaresIfNeeded()
	{
		var toDownload = new List<FwVersionDetails>();
		lock (m_locker)
		{
			foreach (DownloadableFwInfo info in m_latestFirmwares.Values)
			{
				info.IsDownloadFinished = isDownloaded(info);
				if (info.IsDownloadFinished)
					continue;

				info.FilePathLocal = null;
				info.DecryptedFilePathLocal = null;
				m_downloadsProgress[info.FwDetails.Model] = 0;
				toDownload.Add(info.FwDetails);
			}

			if (toDownload.Count == 0)
			{
				CanDoCheck = true;
				return;
			}

			IsDownloadingNewFirmwares = true;
		}

		LogManager.WriteInformation("Downloading {0} new firmwares", toDownload.Count);
		FirmwareDownloadsStarted?.Invoke(this, new FirmwareDownloadStartedEventArgs(toDownload));
		m_fwDownloadHelper.DoDownloadAsync(toDownload);
	}

	/// <summary>The firmware's file is in the download folder, whole (its MD5 is the feed's); FilePathLocal is set to it.</summary>
	private bool isDownloaded(DownloadableFwInfo info)
	{
		string path = info.FilePathLocal ??
		              Path.Combine(m_fwDownloadHelper.DownloadFwDir, info.FwDetails.Model, info.FwDetails.GetValidFileName());
		if (!File.Exists(path) || !string.Equals(Cypher.CalculateMD5(path), info.FwDetails.CheckSum.ToUpper()))
			return false;

		info.FilePathLocal = path;
		return true;
	}

	/// <summary>
	/// Reads the model's entries of the (encrypted) feed file; the newest firmware that is not bad and
	/// that this program version may install becomes the one offered for the model.
	/// </summary>
	private void loadFeedFile(string feedFilePath, string firmwareModelIdentifier)
	{
		List<FwVersionDetails>? list = null;
		try
		{
			using var stream = new MemoryStream();
			if (Cypher.Decrypt(feedFilePath, stream))
				list = FwVersionDetails.GetFromStream(stream);
		}
		catch (Exception ex)
		{
			LogManager.WriteWarning(ex.GetLogMessage($"Firmware feed {feedFilePath} can't be read"));
		}

		if (list == null)
			return;

		lock (m_locker)
		{
			List<FwVersionDetails> entries = list
				.Where(x => string.Equals(x.Model, firmwareModelIdentifier, StringComparison.OrdinalIgnoreCase)).ToList();
			m_feedEntries[firmwareModelIdentifier] = entries;

			FwVersionDetails? newest = entries
				.Where(x => !x.IsBad && x.FwVersion != null &&
				            (x.MinimumArmoniaVersion == null || VersionHandler.Version >= x.MinimumArmoniaVersion))
				.OrderByDescending(x => x.FwVersion)
				.FirstOrDefault();

			if (newest != null)
			{
				if (m_latestFirmwares.TryGetValue(firmwareModelIdentifier, out DownloadableFwInfo? current))
				{
					if (current.FwDetails.FwVersion != newest.FwVersion)
					{
						if (!string.IsNullOrEmpty(current.FilePathLocal))
							DalroVio.IO.File.TryDelete(current.FilePathLocal);
						m_latestFirmwares[firmwareModelIdentifier] = new DownloadableFwInfo(newest);
					}
				}
				else
				{
					m_latestFirmwares[firmwareModelIdentifier] = new DownloadableFwInfo(newest);
				}
			}
		}

		FeedFileLoaded?.Invoke(this, new FeedFileLoadedEventArgs(firmwareModelIdentifier));
	}

	/// <summary>Reads the known models, forgetting the ones not seen for GC_DAYS_FOR_KNOWN_DEVICES days.</summary>
	private List<KnownDeviceInfo> loadKnownDevices()
	{
		if (!File.Exists(KnownDevicesFilePath))
			return new List<KnownDeviceInfo>();

		KnownDevicesList? list = null;
		try
		{
			using var reader = new StreamReader(KnownDevicesFilePath);
			list = new XmlSerializer(typeof(KnownDevicesList)).Deserialize(reader) as KnownDevicesList;
		}
		catch (Exception ex)
		{
			LogManager.WriteWarning(ex.GetLogMessage($"Known devices file {KnownDevicesFilePath} can't be read"));
		}

		lock (m_locker)
		{
			DateTime now = DateTime.Now;
			var devices = list?.KnownDevices ?? new List<KnownDeviceInfo>();
			foreach (KnownDeviceInfo device in devices.Where(x => now.Subtract(x.AddedDate).TotalDays <= GC_DAYS_FOR_KNOWN_DEVICES))
				m_knownDevices[device.Id] = device;

			if (m_knownDevices.Count != devices.Count)
				saveKnownDevices();

			return m_knownDevices.Values.ToList();
		}
	}

	private void saveKnownDevices()
	{
		try
		{
			Directory.Ensure(m_fwDownloadHelper.DownloadFwDir);
			using var writer = new StreamWriter(KnownDevicesFilePath);
			new XmlSerializer(typeof(KnownDevicesList)).Serialize(writer, new KnownDevicesList(m_knownDevices.Values));
		}
		catch (Exception ex)
		{
			LogManager.WriteWarning(ex.GetLogMessage($"Known devices file {KnownDevicesFilePath} can't be written"));
		}
	}
}
