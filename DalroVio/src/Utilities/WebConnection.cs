using System;
using System.Net.Http;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Utilities
{
	/// <summary>
	/// Checks on web addresses.
	/// </summary>
	public static class WebConnection
	{
		private static readonly TimeSpan REACHABLE_TIMEOUT = TimeSpan.FromSeconds(10);

		/// <summary>
		/// True when the resource at <paramref name="url" /> can be reached now: a local file that
		/// exists, or a web address whose server answers a HEAD request with a success status.
		/// </summary>
		public static bool IsReachable(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
				return false;

			if (uri.IsFile)
				return System.IO.File.Exists(uri.LocalPath);

			try
			{
				using var httpClient = HttpClientFactory.Create(REACHABLE_TIMEOUT);
				using var request = new HttpRequestMessage(HttpMethod.Head, uri);
				using var response = httpClient.Send(request);
				return response.IsSuccessStatusCode;
			}
			catch (Exception exc)
			{
				LogManager.WriteTrace(exc.GetLogMessage($"{url} is not reachable"));
				return false;
			}
		}
	}
}
