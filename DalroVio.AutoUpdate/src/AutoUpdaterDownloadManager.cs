/*
 * Downloads an update package in the background, checks it against the version's MD5 checksum and,
 * for Windows .zip packages, extracts it to find the installer. DoDownloadAsync runs on a pool
 * task and raises DownloadStarting, which may cancel. It then reuses a cached download when the
 * info file from the last success names the same version and the file's checksum still matches.
 * Otherwise it fetches the file, passing OnDownloadProgress and OnDownloadCompleted as callbacks.
 * OnDownloadCompleted sets the LastDownloaded* properties, writes the info file on success and
 * always ends by raising DownloadCompleted; m_downloadingVersion must already be set when it runs,
 * because its checksum is the reference.
 */
using System.ComponentModel;
using System.Net.Http;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using DalroVio.AutoUpdate.Delegates;
using DalroVio.AutoUpdate.Event;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.PrivateSecurity;
using DalroVio.Utilities;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.AutoUpdate
{
	public class AutoUpdaterDownloadManager : IAutoUpdaterDownloadManager
	{
		#region Delegates

		/// <summary>
		/// Fired when download is canceled
		/// </summary>
		public event DownloadCanceledHandler DownloadCanceled;

		/// <summary>
		/// Fires when download is completed
		/// </summary>
		public event DownloadCompletedHandler DownloadCompleted;

		/// <summary>
		/// Fires when there's a download progress
		/// </summary>
		public event DownloadProgressHandler DownloadProgress;

		/// <summary>
		/// Fires when the download is started
		/// </summary>
		public event DownloadStartingHandler DownloadStarting;

		#endregion

		#region Constants

		/// <summary>
		/// On Windows the download is a .zip that must contain the .exe, while on macOS and Linux
		/// the .pkg or .deb installer itself is downloaded.
		/// </summary>
		private const string WINDOWS_INSTALLER_EXTENSION = ".exe";
		private const string MACOS_INSTALLER_EXTENSION = ".pkg";
		private const string LINUX_INSTALLER_EXTENSION = ".deb";
		private const string WINDOWS_DOWNLOAD_EXTENSION = ".zip";

		#endregion

		#region Class Members

		/// <summary>
		/// Temp-folder file holding two lines, the path of the last verified download and then its
		/// version, written by OnDownloadCompleted and read by DoDownloadAsync to avoid downloading
		/// the same version twice.
		/// </summary>
		private readonly string m_lastDownloadInfoPath;
		/// <summary>
		/// Version whose checksum OnDownloadCompleted compares against; set just before a new
		/// download or on a cache hit.
		/// </summary>
		private IVersionDetails m_downloadingVersion;

		#endregion

		#region Properties

		/// <summary>
		/// Path of the exe file of the latest successfully downloaded file
		/// </summary>
		public string LastDownloadedExe { get; private set; }

		/// <summary>
		/// Path of the latest successfully downloaded file
		/// </summary>
		public string LastDownloadedFile { get; private set; }

		/// <summary>
		/// Tells if the latest downlaod is successfully completed
		/// </summary>
		public bool LastDownloadSuccess { get; private set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Create a new instance of <see cref="AutoUpdaterDownloadManager"/>
		/// </summary>
		public AutoUpdaterDownloadManager()
		{
			m_lastDownloadInfoPath = Path.Combine(TempManager.GetTempFolder(), "lastDownloadInfo.dat");
			LastDownloadedExe = string.Empty;
			LastDownloadedFile = string.Empty;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Extracts every file entry under outFolder, or under the current directory when outFolder
		/// is empty, creating the entry's subfolders. Returns the full path of the first .exe in
		/// archive order, or an empty string when there is none. Throws when an entry would land
		/// outside the folder; OnDownloadCompleted catches that and reports failure.
		/// </summary>
		private static string extractZipFile(string fileName, string outFolder)
		{
			string returnValue = string.Empty;
			ZipFile zf = null;

			try
			{
				Stream zipStream = File.OpenRead(fileName);
				zf = new ZipFile(zipStream);

				string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(outFolder) ? Directory.GetCurrentDirectory() : outFolder);
				// The trailing separator makes the prefix test exact: with base /tmp/a the prefix
				// is /tmp/a/, so an entry resolving to /tmp/ab/x.exe is rejected rather than
				// matching /tmp/a.
				string basePrefix = Path.TrimEndingDirectorySeparator(baseFolder) + Path.DirectorySeparatorChar;

				foreach (ZipEntry zipEntry in zf)
				{
					if (zipEntry.IsFile == false)
						continue; // Ignore directories

					string entryFileName = zipEntry.Name;

					var buffer = new byte[4096]; // 4K is optimum
					Stream zipStreamEntry = zf.GetInputStream(zipEntry);

					// GetFullPath resolves .. segments, so an entry named ../x.exe under /tmp/a
					// becomes /tmp/x.exe, which fails the prefix test and throws before anything
					// is written.
					string fullZipToPath = Path.GetFullPath(Path.Combine(baseFolder, entryFileName));
					if (!fullZipToPath.StartsWith(basePrefix, StringComparison.Ordinal))
					{
						throw new InvalidDataException($"Zip entry '{entryFileName}' resolves outside of the extraction folder");
					}

					// Only the first .exe is kept; later ones are still extracted but not
					// returned.
					if (Path.GetExtension(fullZipToPath) == WINDOWS_INSTALLER_EXTENSION && returnValue == "")
					{
						returnValue = fullZipToPath;
					}

					string directoryName = Path.GetDirectoryName(fullZipToPath);
					if (directoryName is { Length: > 0 })
					{
						Directory.CreateDirectory(directoryName);
					}

					// File.Create overwrites a file of the same name left by an earlier
					// extraction.
					using (FileStream streamWriter = File.Create(fullZipToPath))
					{
						StreamUtils.Copy(zipStreamEntry, streamWriter, buffer);
					}
				}
			}
			finally
			{
				if (zf != null)
				{
					zf.IsStreamOwner = true; // Makes close also shut the underlying stream
					zf.Close(); // Ensure we release resources
				}
			}

			return returnValue;
		}

		private void riseDownloadCompleted(string filePath, bool success)
		{
			DownloadCompleted?.Invoke(this, new DownloadCompletedEventArgs(filePath, success));
		}

		private void riseDownloadProgress(int progress)
		{
			DownloadProgress?.Invoke(this, new DownloadProgressEventArgs(progress));
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Called when the download is finished.
		/// </summary>
		/// <param name="result"> Indicates whether the DoDownloadAsync succeded or failed. </param>
		/// <param name="exception">Thrown if the DoDownloadAsync operation failed.</param>
		protected virtual void OnDownloadCompleted(bool result, Exception? exception)
		{
			// These defaults mean failure with no path, and they change only when the download
			// succeeded and the file's MD5 equals the expected checksum.
			bool riseDownloadCompletedSuccess = false;
			string riseDownloadCompletedFilePath = "";

			if (result)
			{
				// string.Equals is ordinal and case-sensitive, so the feed's checksum must use the
				// same letter case as the Cypher.CalculateMD5 output.
				if (string.Equals(Cypher.CalculateMD5(LastDownloadedFile), m_downloadingVersion?.CheckSum))
				{
					riseDownloadCompletedFilePath = LastDownloadedFile;

					var ext = Path.GetExtension(LastDownloadedFile);
					// A .zip counts as success unless extraction throws; the reported path then
					// becomes the extracted .exe, or empty when the archive has none.
					if (ext == WINDOWS_DOWNLOAD_EXTENSION)
					{
						riseDownloadCompletedSuccess = true;
						try
						{
							var theExe = extractZipFile(LastDownloadedFile, Path.GetDirectoryName(LastDownloadedFile) ?? string.Empty);
							riseDownloadCompletedFilePath = theExe;
						}
						catch (Exception e)
						{
							LogManager.WriteError(e.GetLogMessage());
							riseDownloadCompletedSuccess = false;
							riseDownloadCompletedFilePath = string.Empty;
						}

						LastDownloadedExe = riseDownloadCompletedFilePath;
						LastDownloadSuccess = riseDownloadCompletedSuccess;
					}
					else
					{
						// .pkg and .deb are accepted only on the matching OS. In any other case
						// the event still carries the file path, but success stays false and the
						// LastDownloaded* properties are not set.
						if (ext == MACOS_INSTALLER_EXTENSION && System.OperatingSystem.IsMacOS())
						{
							riseDownloadCompletedSuccess = true;
							LastDownloadedExe = riseDownloadCompletedFilePath;
							LastDownloadSuccess = true;
						}
						else
						{
							if (ext == LINUX_INSTALLER_EXTENSION && System.OperatingSystem.IsLinux())
							{
								riseDownloadCompletedSuccess = true;
								LastDownloadedExe = riseDownloadCompletedFilePath;
								LastDownloadSuccess = true;
							}
						}
					}
				}
			}

			if (riseDownloadCompletedSuccess)
			{
				// Writes the file path first, then the version, the layout DoDownloadAsync reads
				// back; a missing version is stored as an empty line.
				File.WriteAllLines(m_lastDownloadInfoPath, new[] { LastDownloadedFile, m_downloadingVersion?.Version ?? string.Empty });
			}

			// Raised on every outcome, including a checksum mismatch.
			riseDownloadCompleted(riseDownloadCompletedFilePath, riseDownloadCompletedSuccess);
		}

		/// <summary>
		/// Called when operation progress notification is needed.
		/// </summary>
		/// <param name="progress"> The progress as percentage </param>
		protected virtual void OnDownloadProgress(double progress)
		{
			// The cast truncates, so 99.9 is reported as 99.
			riseDownloadProgress((int)progress);
		}

		/// <summary>
		/// Called when a new <see cref="HttpRequestMessage" /> has been created and is about to be sent.
		/// </summary>
		/// <param name="request">The request that has been created.</param>
		protected virtual void OnDownloadRequestCreated(HttpRequestMessage request) { }

		#endregion

		#region Public Methods

		/// <summary>
		/// Downloads the latest version as abstract operation.
		/// </summary>
		/// <param name="version">The version to download</param>
		public void DoDownloadAsync(IVersionDetails version)
		{
			// Returns at once. Every event below is raised on a thread-pool thread, and an
			// exception outside the try, such as one from reading the info file, stays inside the
			// discarded task.
			Task.Run(async () =>
			{
				var cancelArgs = new CancelEventArgs();
				// Handlers may set Cancel to stop before any state is reset or any file is
				// fetched.
				DownloadStarting?.Invoke(this, cancelArgs);
				if (cancelArgs.Cancel)
				{
					DownloadCanceled?.Invoke(this, EventArgs.Empty);
					return;
				}

				// Cleared before each attempt; LastDownloadedFile is not cleared here and is
				// replaced only on a cache hit or a new download.
				LastDownloadSuccess = false;
				LastDownloadedExe = string.Empty;

				if (File.Exists(m_lastDownloadInfoPath))
				{
					var lines = await File.ReadAllLinesAsync(m_lastDownloadInfoPath);

					// Fewer than two lines means there is no usable record, so the file is
					// downloaded again.
					if (lines.Length > 1)
					{
						var oldFilePath = lines[0];
						var oldVersion = lines[1];

						// Reuse needs all three conditions: the same version text, the file still
						// present and its MD5 matching the new checksum. The same
						// OnDownloadCompleted path then runs as after a real download.
						if (oldVersion == version.Version && File.Exists(oldFilePath) && string.Equals(Cypher.CalculateMD5(oldFilePath), version.CheckSum))
						{
							LastDownloadedFile = oldFilePath;
							m_downloadingVersion = version;
							this.OnDownloadCompleted(true, null);
							return;
						}
					}

				}


				// When the URL is unreachable, DownloadCompleted reports failure with an empty
				// path and no request is made.
				if (WebConnection.IsReachable(version.FileUri))
				{
					m_downloadingVersion = version;
					// macOS gets a .pkg name, Linux a .deb and anything else a .zip;
					// OnDownloadCompleted chooses its branch from this extension.
					string newFile = TempManager.GetUniqueTempFileName(System.OperatingSystem.IsMacOS() ? MACOS_INSTALLER_EXTENSION : System.OperatingSystem.IsLinux() ? LINUX_INSTALLER_EXTENSION : WINDOWS_DOWNLOAD_EXTENSION);
					var request = new HttpRequestMessage(HttpMethod.Get, version.FileUri);
					OnDownloadRequestCreated(request);
					// Set before the transfer because OnDownloadCompleted reads LastDownloadedFile
					// when the completion callback fires.
					LastDownloadedFile = newFile;

					using var httpClient = HttpClientFactory.Create();

					try
					{
						// Normal completion is reported through the OnDownloadCompleted callback;
						// the catch raises a failed DownloadCompleted for exceptions that escape
						// Download.
						await httpClient.Download(request, newFile, OnDownloadProgress, OnDownloadCompleted);
					}
					catch (Exception ex)
					{
						ex.LogAsError("Exception while downloading file " + version.FileUri);
						riseDownloadCompleted("", false);
					}
				}
				else
				{
					riseDownloadCompleted("", false);
				}
			});
		}

		#endregion

	}
}
