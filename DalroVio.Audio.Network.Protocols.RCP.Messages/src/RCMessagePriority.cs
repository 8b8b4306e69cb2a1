namespace DalroVio.Audio.Network.Protocols.RCP;

/// <summary>
/// Priorities given to the RCP replies when they are queued for handling. The number in each name
/// is the priority value, the same the QD-series reading requests are sent with.
/// </summary>
public enum RCMessagePriority
{
	Normal_6 = 6
}
