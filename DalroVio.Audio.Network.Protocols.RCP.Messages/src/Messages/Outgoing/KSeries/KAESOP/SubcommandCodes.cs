namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KAESOP;

/// <summary>
/// Subcommand ids of the KAESOP service and firmware commands. GetStatus is the key the K-series
/// handler registers the status reply under; the sources give no id for the block copy, so it
/// takes the first number (the firmware write is subcommand 49).
/// </summary>
public static class SubcommandCodes
{
    public const byte CopyFirmwareMemoryBlock = 0;

    public const byte GetStatus = (byte)'S';
}
