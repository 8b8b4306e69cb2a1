using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when an active link to the device is lost.
    /// </summary>
    public class LinkDownEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public LinkDownEventArgs(RemoteableEntity entity)
        {
            Entity = entity;
        }
    }
}
