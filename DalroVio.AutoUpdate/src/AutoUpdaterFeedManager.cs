/*
 * Checks an update feed in the background and reports the parsed version list through
 * CheckCompleted. CheckUpdateAsync refuses to start while m_isChecking is set, then raises
 * CheckStarting, which may cancel. It picks the feed URL format by VersionHandler.Type from the
 * abstract getters, fills in the platform, OS and version tags, and downloads the encrypted feed
 * into a temporary folder. OnDownloadCompleted then decrypts and deserializes that file. Every
 * path that sets m_isChecking ends by clearing it, either in the cancel branch or in
 * riseCheckCompleted.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using DalroVio.AutoUpdate.Delegates;
using DalroVio.AutoUpdate.Event;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.PrivateSecurity;
using DalroVio.Utilities;
using DalroVio.Versioning;
using File = DalroVio.IO.File;
using Path = System.IO.Path;

namespace DalroVio.AutoUpdate
{
	public abstract class AutoUpdaterFeedManager : IAutoUpdaterFeedManager
	{
		#region Delegates

		/// <summary>
		/// Fired when check is canceled
		/// </summary>
		public event CheckCanceledHandler CheckCanceled;

		/// <summary>
		/// Fires when check is completed
		/// </summary>
		public event CheckCompletedHandler CheckCompleted;

		/// <summary>
		/// Fires when the check is about to be started
		/// </summary>
		public event CheckStartingHandler CheckStarting;

		#endregion

		#region Constants

		/// <summary>
		/// Placeholders a feed URL format may contain; fillFeedUrl substitutes them.
		/// </summary>
		private const string FEED_URL_PLATFORM_TAG = "{platform}";
		private const string FEED_URL_OS_TAG = "{os}";
		private const string FEED_URL_VERSION_TAG_1 = "{version:1}";
		private const string FEED_URL_VERSION_TAG_2 = "{version:2}";

		#endregion

		#region Class Members

		/// <summary>
		/// Set while a check runs; its lock pairs the test-and-set in CheckUpdateAsync with the
		/// clears in the cancel branch and riseCheckCompleted.
		/// </summary>
		private readonly ThreadSafe<bool> m_isChecking = new ThreadSafe<bool>(false);
		/// <summary>
		/// Local path of the downloaded feed, set in CheckUpdateAsync before the download and read
		/// by OnDownloadCompleted.
		/// </summary>
		private string m_lastDownloadedFeed;

		#endregion

		#region Properties

		/// <summary>
		/// Indicates that an update check is running
		/// </summary>
		public bool IsChecking => m_isChecking.Value;

		/// <summary>
		/// Indicates that this feed manager supports public beta updates
		/// </summary>
		protected abstract bool SupportsPublicBeta { get; }

		#endregion

		#region Constructor

		/// <summary>
		/// Create a new instance of <see cref="AutoUpdaterFeedManager"/>
		/// </summary>
		protected AutoUpdaterFeedManager()
		{
			m_lastDownloadedFeed = string.Empty;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Fills the tags from the running process: on an Arm64 Linux process, {os}/{platform}
		/// becomes linux/ARM64. Absent tags are left alone. An architecture outside the four listed
		/// throws NotSupportedException, while an unlisted OS becomes unknown.
		/// </summary>
		private static string fillFeedUrl(string baseUrl)
		{
			string platform;
			string os;

			switch (RuntimeInformation.ProcessArchitecture)
			{
				case Architecture.X86:
					platform = "x86";
					break;
				case Architecture.X64:
					platform = "x64";
					break;
				case Architecture.Arm:
					platform = "ARM";
					break;
				case Architecture.Arm64:
					platform = "ARM64";
					break;
				default:
					throw new NotSupportedException($"Process architecture '{RuntimeInformation.ProcessArchitecture}' not supported");
			}

			os = OperatingSystem.IsWindows() ? "windows" : OperatingSystem.IsMacOS() ? "macos" : OperatingSystem.IsLinux() ? "linux" : "unknown";

			// Each tag is replaced at every occurrence; the version tags take
			// VersionHandler.Version.ToString(1) and ToString(2).
			return baseUrl
				.Replace(FEED_URL_VERSION_TAG_1, VersionHandler.Version.ToString(1))
				.Replace(FEED_URL_VERSION_TAG_2, VersionHandler.Version.ToString(2))
				.Replace(FEED_URL_PLATFORM_TAG, platform)
				.Replace(FEED_URL_OS_TAG, os);
		}

		/// <summary>
		/// Handlers run while the write token is held, and the flag is cleared only after they have
		/// all returned.
		/// </summary>
		private void riseCheckCompleted(bool success, bool updateAvailable, bool wasForced, IReadOnlyList<VersionDetails> versionsAvailable)
		{
			using var writeToken = m_isChecking.Lock.CreateWriteToken();
			writeToken.Acquire();
			CheckCompleted?.Invoke(this, new CheckCompletedEventArgs(success, updateAvailable, wasForced, versionsAvailable));
			LogManager.WriteTrace($"Feed check completed with result: {success}");
			m_isChecking.Value = false;
		}

		#endregion

		#region Protected Methods


		/// <summary>Called when the version feed download is finished.</summary>
		/// <param name="result">
		/// Indicates whether the operation DoDownloadAsync succeded or failed.
		/// </param>
		/// <param name="exception">Thrown if the operation failed.</param>
		protected virtual void OnDownloadCompleted(bool result, Exception? exception)
		{
			// Every failure, from a failed transfer to a failed decrypt or an XML error, ends in
			// riseCheckCompleted with success false and a null list.
			if (result)
			{
				Stream? stream = null;
				List<VersionDetails>? versions = null;

				try
				{
					stream = new MemoryStream();
					// Decrypt writes the plaintext into the memory stream; a false result leaves
					// versions null.
					if (Cypher.Decrypt(m_lastDownloadedFeed, stream))
					{
						// GetFromStream rewinds the stream itself, so the position Decrypt leaves
						// does not matter.
						versions = VersionDetails.GetFromStream(stream);
					}

				}
				catch (Exception ex)
				{
					LogManager.WriteTrace(ex.GetLogMessage("EXCEPTION: error while deserializing auto update feed"));
					versions = null;
				}
				finally
				{
					stream?.Close();
				}

				if (versions != null)
				{
					// updateAvailable is true whenever a list is parsed, even an empty one,
					// because no versions are compared here; wasForced is passed as false.
					riseCheckCompleted(true, true,false, versions);
				}
				else
				{
					LogManager.WriteTrace("WARNING: error while deserializing auto update feed");
					riseCheckCompleted(false, false,false, null);
				}

			}
			else
			{
				riseCheckCompleted(false, false, false, null);
			}
		}

		/// <summary>
		/// Called when a new <see cref="HttpRequestMessage" /> has been created and is about to be sent.
		/// </summary>
		/// <param name="request">The request that has been created.</param>
		protected virtual void OnDownloadRequestCreated(HttpRequestMessage request) { }

		#endregion

		#region Public Methods

		/// <summary>
		/// Starts the check for updates of the feed
		/// </summary>
		/// <param name="force">
		/// Force the check even if there's an update that has been skipped before.
		/// If the latest version is skipped, running this with force=true will delete the info file about skipping and force the update
		/// </param>
		public void CheckUpdateAsync(bool force)
		{
			// The flag is tested and set under one upgradeable read token, so two concurrent calls
			// cannot both pass; the second only logs and returns.
			Task.Factory.StartNewSingle(async () =>
			{
				using (var token = m_isChecking.Lock.CreateUpgradeableReadToken())
				{
					token.Acquire();
					if (m_isChecking.Value)
					{
						LogManager.WriteTrace("Feed check skipped because a check is already in progress");
						return;
					}

					m_isChecking.Value = true;
				}

				var cancelArgs = new CancelEventArgs();
				CheckStarting?.Invoke(this, cancelArgs);

				if (cancelArgs.Cancel)
				{
					// This branch clears the flag itself under the write token because
					// riseCheckCompleted is not called on cancel.
					using var writeToken = m_isChecking.Lock.CreateWriteToken();
					writeToken.Acquire();
					CheckCanceled?.Invoke(this, EventArgs.Empty);
					LogManager.WriteTrace($"Feed check canceled by the CheckStarting event handler");
					m_isChecking.Value = false;
				}
				else
				{
					if (force)
					{
						// Forcing removes the skipped-version record before the feed is fetched.
						// File here is DalroVio.IO.File, which supplies TryDelete, so the
						// System.IO calls are written out in full.
						var skippedFile = GetLastSkippedVersionFile();
						if (!string.IsNullOrWhiteSpace(skippedFile) && System.IO.File.Exists(skippedFile))
						{

							File.TryDelete(skippedFile);
						}
					}

					string feedUrl;
					switch (VersionHandler.Type)
					{
						case VersionType.Alpha:
							feedUrl = fillFeedUrl(GetAlphaFeedUrlFormat());
							break;
						// Beta builds fall back to the public beta feed only when
						// SupportsPublicBeta is true and the beta URL is unreachable; the chosen
						// URL is tested once more below.
						case VersionType.Beta:
							feedUrl = fillFeedUrl(GetBetaFeedUrlFormat());
							if (SupportsPublicBeta && !WebConnection.IsReachable(feedUrl))
							{
								feedUrl = fillFeedUrl(GetPublicBetaFeedUrlFormat());
							}
							break;
						case VersionType.RC:
							feedUrl = fillFeedUrl(GetRcFeedUrlFormat());
							break;
						case VersionType.Official:
						// Any other VersionType uses the official feed.
						default:
							feedUrl = fillFeedUrl(GetOfficialFeedUrlFormat());
							break;
					}

					if (WebConnection.IsReachable(feedUrl))
					{
						var request = new HttpRequestMessage(HttpMethod.Get, feedUrl);
						OnDownloadRequestCreated(request);
						// The feed is saved in a new temporary folder under the URL's last
						// segment, so a format ending in /feed.xml produces a local feed.xml.
						m_lastDownloadedFeed = Path.Combine(DalroVio.IO.Directory.CreateTemporaryDirectory(), Path.GetFileName(feedUrl));

						using var httpClient = HttpClientFactory.Create();

						try
						{
							await httpClient.Download(request, m_lastDownloadedFeed, null, OnDownloadCompleted);
						}
						catch (Exception ex)
						{
							ex.LogAsError("Exception while downloading feed " + feedUrl);
							// The failure paths here report wasForced as force.
							riseCheckCompleted(false, false, force, null);
						}
					}
					else
					{
						LogManager.WriteTrace($"Feed check failed because feed url is not reachable");
						riseCheckCompleted(false, false, force, null);
					}
				}
			});
		}

		/// <summary>
		/// Gets the last version that has been skipped, if any
		/// </summary>
		/// <returns>The last version that has been skipped</returns>
		public string? GetSkippedVersion()
		{
			// Returns null when the subclass gives no usable path or the file is absent; otherwise
			// it returns the whole file text, including the line break SkipVersion writes after
			// the version.
			var skippedFile = GetLastSkippedVersionFile();
			if (string.IsNullOrWhiteSpace(skippedFile) || !System.IO.File.Exists(skippedFile))
			{
				return null;
			}

			return System.IO.File.ReadAllText(skippedFile);
		}

		/// <summary>
		/// Saves a version that has been skipped by the user
		/// </summary>
		/// <param name="version">The version that has been skipped</param>
		public void SkipVersion(string version)
		{
			// A blank path disables skipping. Any earlier record is replaced, so only the latest
			// skipped version is kept.
			var skippedFile = GetLastSkippedVersionFile();
			if (string.IsNullOrWhiteSpace(skippedFile))
			{
				return;
			}

			if (System.IO.File.Exists(skippedFile))
			{
				System.IO.File.Delete(skippedFile);
			}

			using var skippedFileStream = System.IO.File.CreateText(skippedFile);
			skippedFileStream.WriteLine(version);
		}

		/// <summary>
		/// Each format may contain the {platform}, {os}, {version:1} and {version:2} tags.
		/// </summary>
		protected abstract string GetAlphaFeedUrlFormat();

		protected abstract string GetBetaFeedUrlFormat();

		protected abstract string GetPublicBetaFeedUrlFormat();

		protected abstract string GetRcFeedUrlFormat();

		protected abstract string GetOfficialFeedUrlFormat();

		/// <summary>
		/// A null, empty or whitespace path turns off both saving and reading of skipped versions.
		/// </summary>
		protected abstract string GetLastSkippedVersionFile();

		#endregion

	}
}
