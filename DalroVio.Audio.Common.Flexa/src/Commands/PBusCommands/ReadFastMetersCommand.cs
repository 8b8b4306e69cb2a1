namespace DalroVio.Audio.Common.Flexa.Commands.PBusCommands
{
    /// <summary>
    /// Reads the fast meters (levels) of a PBus device; the reply comes back as readings.
    /// </summary>
    public class ReadFastMetersCommand : BaseCommand
    {
        public ReadFastMetersCommand() : base() { }
    }
}
