using DalroVio.AutoUpdate.Delegates;

namespace DalroVio.AutoUpdate.Interfaces
{
	/// <summary>
	/// Downloads the update feed and tells which versions it offers.
	/// </summary>
	public interface IAutoUpdaterFeedManager
	{
		event CheckCanceledHandler CheckCanceled;

		event CheckCompletedHandler CheckCompleted;

		event CheckStartingHandler CheckStarting;

		bool IsChecking { get; }

		void CheckUpdateAsync(bool force);

		string? GetSkippedVersion();

		void SkipVersion(string version);
	}
}
