namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;

/// <summary>
/// Send priority of the K-series setting requests: the 3 that the setting requests written with
/// plain numbers pass (<see cref="Outgoing.KSeries.CommandInfo.SetPriority"/>).
/// </summary>
public enum RCEntryPriority
{
    HIGH = 3
}
