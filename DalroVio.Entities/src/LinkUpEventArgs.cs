using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the link to the device becomes active.
    /// </summary>
    public class LinkUpEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public LinkUpEventArgs(RemoteableEntity entity)
        {
            Entity = entity;
        }
    }
}
