namespace DalroVio.Audio.Network.Protocols.RCP.Rules;

/// <summary>
/// Message ids of the K-series requests. A reply carries the id of its request, so the ids are
/// the ones the K-series handler registers for the replies.
/// </summary>
public enum RCRequestCommands : byte
{
    /// <summary>
    /// 'x': carries a command for an inner board; the reply is dispatched through the inner
    /// component registries.
    /// </summary>
    ForwardCommandToInnerDevice = 120
}
