using System;
using System.Collections.Generic;

namespace DalroVio.Entities
{
    /// <summary>
    /// Child containers added to or removed from a dynamic container (either list may be null).
    /// </summary>
    public class ChildrenCollectionChangedEventArgs : EventArgs
    {
        public IEnumerable<IComponentContainer> AddedChildren { get; }

        public IEnumerable<IComponentContainer> RemovedChildren { get; }

        public ChildrenCollectionChangedEventArgs(IEnumerable<IComponentContainer> addedChildren, IEnumerable<IComponentContainer> removedChildren)
        {
            AddedChildren = addedChildren;
            RemovedChildren = removedChildren;
        }
    }
}
