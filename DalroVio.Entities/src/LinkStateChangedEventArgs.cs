using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised on any change of the link state.
    /// </summary>
    public class LinkStateChangedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public LinkState OldState { get; }

        public LinkState NewState { get; }

        public LinkStateChangedEventArgs(RemoteableEntity entity, LinkState oldState, LinkState newState)
        {
            Entity = entity;
            OldState = oldState;
            NewState = newState;
        }
    }
}
