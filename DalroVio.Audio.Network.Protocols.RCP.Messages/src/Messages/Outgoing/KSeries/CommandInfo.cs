namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Priority and retries shared by the K-series setting requests, the same 3 and 3 that the
/// setting requests written with plain numbers pass to <see cref="RCRequestMessage"/>.
/// </summary>
public static class CommandInfo
{
    public const int SetPriority = 3;

    public const int SetMaxRetries = 3;
}
