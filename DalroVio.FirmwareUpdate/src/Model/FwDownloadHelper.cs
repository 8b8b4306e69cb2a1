/*
 * Downloads a firmware feed and firmware files over HTTP and reports the results only through
 * events. CheckUpdateFileAsync saves the feed to a local path on a background task and always
 * raises CheckCompleted, carrying the exception when the download fails or the URL is unreachable.
 * DoDownloadAsync starts one FirmwareDownloadClient per reachable firmware and keeps the target
 * path for each model. Client progress is passed on as DownloadProgress. On completion, the file's
 * MD5 is compared with the feed checksum before DownloadCompleted is raised and the client is
 * disposed. In web builds, every request carries the bearer token in two headers.
 */
using DalroVio.Diagnostics.Logging;
using System.Net;
using FirmwareAutoUpdateFeedCommon;
using DalroVio.BaseImplementations;
using DalroVio.Extensions;
using DalroVio.PrivateSecurity;
using DalroVio.Utilities;
using DalroVio.Versioning;
using DalroVio.WebSDK.OAuth;
using Directory = DalroVio.IO.Directory;

namespace DalroVio.FirmwareUpdate.Model;

public class FwDownloadHelper
{
	public delegate void CheckCompletedHandler(FwDownloadHelper obj, CheckCompletedEventArgs e);

	public delegate void DownloadCompletedHandler(FwDownloadHelper obj, DownloadCompletedEventArgs e);

	public delegate void DownloadProgressHandler(FwDownloadHelper obj, DownloadProgressEventArgs e);

	public event CheckCompletedHandler? CheckCompleted;

	public event DownloadCompletedHandler? DownloadCompleted;

	public event DownloadProgressHandler? DownloadProgress;

	private readonly string m_feedDownloadPath;
	private readonly HttpClient m_httpClient;
	/// <summary>
	/// Keyed by model, so a second download for the same model replaces the path that the first
	/// download's completion will look up.
	/// </summary>
	private readonly Dictionary<string, string> m_lastDownloadedFiles;

	public string DownloadFwDir { get; }

	public FwDownloadHelper(string downloadFwDir, string downloadFwName = "Firmwares.xml")
	{
		m_feedDownloadPath = downloadFwName;
		DownloadFwDir = downloadFwDir;

		m_lastDownloadedFiles = new();
		m_httpClient = HttpClientFactory.Create();
	}

	/// <summary>
	/// Being async void, callers cannot await it; the outcome arrives only through CheckCompleted.
	/// </summary>
	public async void CheckUpdateFileAsync(string updateFeedUrl, string? feedDownloadPath = null)
	{
		await Task.Run(async () =>
		{
			if (WebConnection.IsReachable(updateFeedUrl))
			{
				// A path given for this call overrides the one given to the constructor.
				string finalFeedDownloadPath = feedDownloadPath ?? m_feedDownloadPath;
				Exception? exception = null;
				try
				{
					// If GetDirectoryName returns null, the exception thrown here is caught below
					// and reported as a failed check.
					Directory.Ensure(Path.GetDirectoryName(finalFeedDownloadPath) ??
					                 throw new Exception(
						                 $"Can't get directory name from path '{finalFeedDownloadPath}'"));

					using var request = createAuthenticatedRequest(updateFeedUrl);
					await m_httpClient.Download(request, finalFeedDownloadPath, null, null);
				}
				catch (Exception e)
				{
					exception = e;
				}

				// The check counts as successful exactly when no exception was caught.
				raiseCheckCompleted(exception == null, updateFeedUrl, finalFeedDownloadPath, exception);
				return;
			}

			var error = new Exception($"Feed url {updateFeedUrl} unreachable");
			// An unreachable feed is reported with no download path.
			raiseCheckCompleted(false, updateFeedUrl, null, error);
		});
	}

	public void DoDownloadAsync(List<FwVersionDetails> firmwares)
	{
		foreach (var ver in firmwares)
		{
			// An unreachable file is reported as failed, with an empty path, synchronously inside
			// this loop.
			if (WebConnection.IsReachable(ver.FileUri))
			{
				var directory = Path.Combine(DownloadFwDir, ver.Model);
				var fileAbsolutePath = Path.Combine(directory, ver.GetValidFileName());

				Directory.Ensure(directory);
				// Recorded before the download starts, so the completion handler can find the
				// path.
				m_lastDownloadedFiles[ver.Model] = fileAbsolutePath;
				var client = new FirmwareDownloadClient(ver, fileAbsolutePath);
				client.DownloadProgress += fwDownloadClient_DownloadProgressChanged;
				client.DownloadCompleted += fwDownloadClient_DownloadFileCompleted;
				// Returns at once; progress and completion arrive later from a background task.
				client.DownloadAsync();
			}
			else
			{
				raiseDownloadCompleted(false, ver.Model, string.Empty);
			}
		}
	}

	private void fwDownloadClient_DownloadFileCompleted(FirmwareDownloadClient sender,
		FirmwareDownloadClient.DownloadFwCompletedEventArgs e)
	{
		var success = false;

		// A model with no recorded path is reported as failed with an empty path.
		if (m_lastDownloadedFiles.TryGetValue(e.Model, out var filePath))
		{
			// string.Equals compares ordinally and is case-sensitive; only the feed checksum is
			// upper-cased, so the computed MD5 must match it exactly.
			if (e.IsValid && string.Equals(Cypher.CalculateMD5(filePath), e.CheckSum.ToUpper()))
			{
				success = true;
			}
		}
		else
		{
			filePath = string.Empty;
		}

		// Each client is detached and disposed after its single completion.
		sender.DownloadProgress -= fwDownloadClient_DownloadProgressChanged;
		sender.DownloadCompleted -= fwDownloadClient_DownloadFileCompleted;
		sender.Dispose();

		raiseDownloadCompleted(success, e.Model, filePath);
	}

	private void fwDownloadClient_DownloadProgressChanged(FirmwareDownloadClient sender,
		FirmwareDownloadClient.DownloadFwProgressEventArgs e)
	{
		DownloadProgress?.Invoke(this, new DownloadProgressEventArgs(e.Model, e.Percentage));
	}

	private static HttpRequestMessage createAuthenticatedRequest(string uri)
	{
		HttpRequestMessage requestMessage = new(HttpMethod.Get, uri);
		// The token is added only when the version type is Web; other builds send the request
		// without authorization headers.
		if (VersionHandler.Type == VersionType.Web)
		{
			requestMessage.Headers.Add(HttpRequestHeader.Authorization.ToString(),
				$"Bearer {GarsalinIdentityTokenManager.Istance.Token}");
			requestMessage.Headers.Add("X-Authorization", $"Bearer {GarsalinIdentityTokenManager.Istance.Token}");
		}
		return requestMessage;
	}

	private void raiseCheckCompleted(bool success, string sourceUrl, string? downloadPath = null,
		Exception? exception = null)
	{
		CheckCompleted?.Invoke(this, new CheckCompletedEventArgs(success, sourceUrl)
		{
			DownloadedFeedPath = downloadPath,
			ErrorException = exception
		});
	}

	private void raiseDownloadCompleted(bool success, string model, string filePath)
	{
		DownloadCompleted?.Invoke(this, new DownloadCompletedEventArgs(success, model, filePath));
	}

	public class CheckCompletedEventArgs : EventArgs
	{
		public string? DownloadedFeedPath { get; init; }

		public Exception? ErrorException { get; init; }

		public string SourceFeedUrl { get; }

		public bool Success { get; }

		public CheckCompletedEventArgs(bool success, string sourceFeedUrl)
		{
			Success = success;
			SourceFeedUrl = sourceFeedUrl;
		}
	}

	public class DownloadCompletedEventArgs : EventArgs
	{
		public string FilePath { get; }

		public string Model { get; }

		public bool Success { get; }

		public DownloadCompletedEventArgs(bool success, string model, string filePath)
		{
			Success = success;
			Model = model;
			FilePath = filePath;
		}
	}

	public class DownloadProgressEventArgs : EventArgs
	{
		public string Model { get; }

		public int Percentage { get; }

		public DownloadProgressEventArgs(string model, int percentage)
		{
			Model = model;
			Percentage = percentage;
		}
	}

	/// <summary>
	/// Downloads one firmware file with its own HttpClient and reports progress and completion for
	/// that firmware's model.
	/// </summary>
	protected class FirmwareDownloadClient : DisposableBase
	{
		public delegate void DownloadFwCompletedHandler(FirmwareDownloadClient obj,
			DownloadFwCompletedEventArgs e);

		public delegate void DownloadFwProgressHandler(FirmwareDownloadClient obj,
			DownloadFwProgressEventArgs e);

		public event DownloadFwCompletedHandler? DownloadCompleted;

		public event DownloadFwProgressHandler? DownloadProgress;

		public string Filename { get; }

		public FwVersionDetails Version { get; }

		public HttpClient? WebDownloadClient { get; private set; }

		public FirmwareDownloadClient(FwVersionDetails version, string filename)
		{
			Version = version;
			Filename = filename;
			WebDownloadClient = HttpClientFactory.Create();
		}

		public void DownloadAsync()
		{
			// The local copy keeps the running task apart from Dispose setting the property to
			// null; after disposal, DownloadAsync does nothing.
			HttpClient? wbClient = WebDownloadClient;
			if (wbClient != null)
			{
				_ = Task.Run(async () =>
				{
					using var request = createAuthenticatedRequest(Version.FileUri);
					await wbClient.Download(request, Filename, OnDownloadProgress, OnDownloadCompleted);
				});
			}
		}

		protected override void DisposeManagedResources()
		{
			WebDownloadClient?.Dispose();
			WebDownloadClient = null;
			base.DisposeManagedResources();
		}

		protected void OnDownloadCompleted(bool result, Exception? exception)
		{
			// The download result becomes IsValid, and the feed checksum travels with it for the
			// helper's MD5 comparison.
			DownloadCompleted?.Invoke(this, new DownloadFwCompletedEventArgs(result, Version.Model, Filename, Version.CheckSum));
		}

		protected virtual void OnDownloadProgress(double progress)
		{
			// The cast truncates, so a progress of 42.9 is reported as 42.
			DownloadProgress?.Invoke(this, new DownloadFwProgressEventArgs(Version.Model, (int)progress));
		}

		public class DownloadFwCompletedEventArgs : EventArgs
		{
			public string CheckSum { get; }

			public string FilePath { get; }

			public bool IsValid { get; }

			public string Model { get; }

			public DownloadFwCompletedEventArgs(bool isValid, string model, string filePath, string checkSum)
			{
				IsValid = isValid;
				Model = model;
				FilePath = filePath;
				CheckSum = checkSum;
			}
		}

		public class DownloadFwProgressEventArgs : EventArgs
		{
			public string Model { get; }

			public int Percentage { get; }

			public DownloadFwProgressEventArgs(string model, int percentage)
			{
				Model = model;
				Percentage = percentage;
			}
		}
	}
}
