using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the initialization is given up (link lost or too many failures).
    /// </summary>
    public class InitializationAbortedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Command Command { get; }

        public InitializationAbortedEventArgs(RemoteableEntity entity, Command command)
        {
            Entity = entity;
            Command = command;
        }
    }
}
