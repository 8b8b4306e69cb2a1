using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Components added to or removed from a dynamic container (either list may be null).
    /// </summary>
    public class ComponentsCollectionChangedEventArgs : EventArgs
    {
        public IEnumerable<IComponent> AddedComponents { get; }

        public IEnumerable<IComponent> RemovedComponents { get; }

        public ComponentsCollectionChangedEventArgs(IEnumerable<IComponent> addedComponents, IEnumerable<IComponent> removedComponents)
        {
            AddedComponents = addedComponents;
            RemovedComponents = removedComponents;
        }
    }
}
