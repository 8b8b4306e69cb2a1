namespace DalroVio.Audio.Network.Protocols.RCP;

/// <summary>
/// Result byte of the RCP replies that only report how a request went. The sources give no
/// numbers, so the members are numbered in the order they were first met (SHUTDOWN_RUNNING, then
/// Ok, the result the K-series and QD-series handlers accept); any other byte is kept as it came
/// and reported with its number.
/// </summary>
public enum RequestResult : byte
{
	SHUTDOWN_RUNNING,

	Ok
}
