namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KAESOP;

/// <summary>
/// Ids of the commands forwarded to the KAESOP board, the keys under which the K-series handler
/// registers their replies (a reply carries the id of its request): 'Y' parameters read, 'y'
/// parameters written, 'q' service (general purpose) subcommands, 'F' firmware subcommands.
/// </summary>
public static class CommandCodes
{
    public const byte GetParameter = (byte)'Y';

    public const byte SetParameter = (byte)'y';

    public const byte GeneralPurposeCommand = (byte)'q';

    public const byte GenericFirmwareCommand = (byte)'F';
}
