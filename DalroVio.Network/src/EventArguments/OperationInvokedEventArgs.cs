using DalroVio.Entities;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A remote entity produced an operation (an answer to a command or a message of its own).
    /// </summary>
    public class OperationInvokedEventArgs : EventArgs
    {
        public Operation Operation { get; }

        public OperationInvokedEventArgs(Operation operation)
        {
            Operation = operation;
        }
    }
}
