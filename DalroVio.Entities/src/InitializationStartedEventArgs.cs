using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the entity sends its initialization command to the device.
    /// </summary>
    public class InitializationStartedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Command Command { get; }

        public InitializationStartedEventArgs(RemoteableEntity entity, Command command)
        {
            Entity = entity;
            Command = command;
        }
    }
}
