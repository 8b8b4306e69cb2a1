using DalroVio.Entities;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// One command of an aggregated command failed.
    /// </summary>
    public class InnerCommandFailedEventArgs : EventArgs
    {
        public Command Command { get; }

        public InnerCommandFailedEventArgs(Command command)
        {
            Command = command;
        }
    }
}
