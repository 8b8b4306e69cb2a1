namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Provides a set of extensions for <see cref="LogMessageType"/>.
/// </summary>
public static class LogMessageTypeExtensions
{
	#region Public attributes *********************************************************

	/// <summary>
	///	Checks if the message type is allowed
	/// </summary>
	/// <param name="type"></param>
	/// <param name="filter"></param>
	/// <returns></returns>
	public static bool IsAllowedBy(this LogMessageType type, LogMessageFilter filter)
	{
		// Delegates to the filter-side extension so both call directions give the same answer.
		return LogMessageFilterExtensions.Allows(filter, type);
	}

	#endregion
}
