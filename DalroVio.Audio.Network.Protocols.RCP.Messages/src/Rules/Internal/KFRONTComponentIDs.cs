namespace DalroVio.Audio.Network.Protocols.RCP.Rules.Internal;

/// <summary>
/// Ids for the KFRONT board: its inner board id in forwarded commands (the key of the KFRONT
/// replies in the K-series handler's inner component registry) and the id of its general purpose
/// command, whose replies that registry hands to the general purpose handler.
/// </summary>
public enum KFRONTComponentIDs : byte
{
    ForwardToKFRONT = 0,

    GeneralPurposeCommands = 97
}
