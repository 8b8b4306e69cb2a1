using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when no handler is registered for the operation's type.
    /// </summary>
    public class OperationUnhandledEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Operation Operation { get; }

        /// <summary>
        /// Set by a listener that takes the operation over; recorded on the operation's own
        /// handling result, as a registered handler's outcome is, so the invoker waiting for the
        /// operation reads it there.
        /// </summary>
        public bool Handled
        {
            get { return Operation.Result.Handled; }
            set { Operation.Result.Handled = value; }
        }

        /// <summary>
        /// The listener's outcome, meaningful when Handled is true (kept on the operation's result).
        /// </summary>
        public bool Result
        {
            get { return Operation.Result.Result; }
            set { Operation.Result.Result = value; }
        }

        public OperationUnhandledEventArgs(RemoteableEntity entity, Operation operation)
        {
            Entity = entity;
            Operation = operation;
        }
    }
}
