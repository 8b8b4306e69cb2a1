namespace DalroVio.Audio.Network.Protocols.RCP.Rules.Internal;

/// <summary>
/// Inner board id of the KAESOP board in forwarded commands, the key of the KAESOP replies in the
/// K-series handler's inner component registry.
/// </summary>
public enum KAESOPComponentIDs : byte
{
    ForwardToKAESOP = 2
}
