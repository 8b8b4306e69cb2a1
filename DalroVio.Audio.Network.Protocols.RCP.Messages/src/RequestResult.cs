namespace DalroVio.Audio.Network.Protocols.RCP;

/// <summary>
/// Result byte of the RCP replies that only report how a request went. The sources give no
/// numbers, so the members are numbered in the order the handlers first meet them (the K-series
/// handler accepts SHUTDOWN_RUNNING, the QD-series handler accepts Ok); any other byte is kept
/// as it came and reported with its number.
/// </summary>
public enum RequestResult : byte
{
	SHUTDOWN_RUNNING,

	Ok
}
