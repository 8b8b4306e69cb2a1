namespace DalroVio.Audio.Common.Flexa.Commands.PbusFwUpdate
{
    /// <summary>
    /// First step of a firmware upload: the device clears its firmware flash before any block is written.
    /// </summary>
    public class InitializeFirmwareUpdateCommand : BaseCommand
    {
        public InitializeFirmwareUpdateCommand() : base() { }
    }
}
