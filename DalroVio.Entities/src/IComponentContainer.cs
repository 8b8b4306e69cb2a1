using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Node of the component tree: it owns components and child containers, has a parent, and is
    /// addressed by a dotted path built from the container names.
    /// </summary>
    public interface IComponentContainer : IProvideViewModelGroupId
    {
        IEnumerable<IComponentContainer> Children { get; }

        IEnumerable<IComponent> Components { get; }

        string ContainerName { get; }

        string Description { get; }

        /// <summary>
        /// True when the status of the children is kept by this container.
        /// </summary>
        bool IsChildrenStatusHost { get; }

        IComponentContainer Parent { get; }

        /// <summary>
        /// Components of type T in this container and, depth first, in all its children.
        /// </summary>
        IEnumerable<T> FindComponents<T>() where T : IComponent;

        IEnumerable<T> FindComponents<T>(Predicate<T> predicate) where T : IComponent;

        /// <summary>
        /// The component whose path is componentPath (case-insensitive), or null.
        /// </summary>
        IComponent GetComponentFromPath(string componentPath);

        string GetContainerPath();
    }
}
