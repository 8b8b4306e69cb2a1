namespace DalroVio.Audio.Common.DSP4.Commands.Debug
{
    /// <summary>
    /// Sends a text command to the device's debug area; the reply is read back from the same area.
    /// </summary>
    public class DebugCommand : BaseCommand
    {
        public string Message { get; private set; }

        public DebugCommand(string message)
        {
            Message = message;
        }
    }
}
