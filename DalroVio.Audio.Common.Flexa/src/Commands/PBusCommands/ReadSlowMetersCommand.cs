namespace DalroVio.Audio.Common.Flexa.Commands.PBusCommands
{
    /// <summary>
    /// Reads the slow meters (temperatures, supplies, status) of a PBus device.
    /// </summary>
    public class ReadSlowMetersCommand : BaseCommand
    {
        public ReadSlowMetersCommand() : base() { }
    }
}
