namespace DalroVio.Entities
{
    /// <summary>
    /// Something that sends commands to a device.
    /// </summary>
    public interface ICommandHandler
    {
        /// <summary>
        /// Returns true when the command was sent.
        /// </summary>
        bool InvokeCommand(Command command, bool force);
    }
}
