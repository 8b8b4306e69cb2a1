namespace DalroVio.Audio.Network.Protocols.RCP.Rules;

/// <summary>
/// Send priorities of the K-series requests (a lower number leaves the queue first). HIGH is the
/// 3 that the setting requests written with plain numbers pass (<see cref="Messages.Outgoing.KSeries.CommandInfo.SetPriority"/>);
/// NONE, for requests that only read, is the 6 the reading requests are sent with.
/// </summary>
public enum RCRequestPriorities
{
    HIGH = 3,

    NONE = 6
}
