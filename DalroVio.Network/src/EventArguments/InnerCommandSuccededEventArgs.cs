using DalroVio.Entities;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// One command of an aggregated command was answered by Operation.
    /// </summary>
    public class InnerCommandSuccededEventArgs : EventArgs
    {
        public Command Command { get; }

        public Operation Operation { get; }

        public InnerCommandSuccededEventArgs(Command command, Operation operation)
        {
            Command = command;
            Operation = operation;
        }
    }
}
