namespace DalroVio.Audio.Network.Protocols.RCP.Rules.Internal;

/// <summary>
/// Inner board id of the KDSP board in forwarded commands, the key of the KDSP replies in the
/// K-series handler's inner component registry.
/// </summary>
public enum KDSPComponentIDs : byte
{
    ForwardToKDSP = 3
}
