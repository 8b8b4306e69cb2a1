using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Status
{
    /// <summary>
    /// Takes and applies the status tree of a component container: the node's <see cref="AudioSystemStatusEntity.Status"/> is the
    /// container's own status, <see cref="AudioSystemStatusEntity.ChildrenStatus"/> holds the statuses of its descendant
    /// containers (each identified by its status id, the container path unless the container names it otherwise; a container that hosts its children's status stands for its whole
    /// subtree) and <see cref="AudioSystemStatusEntity.FeaturesStatus"/> those of its features (identified by the feature id).
    /// </summary>
    public static class IComponentContainerExtensions
    {
        public static AudioSystemStatusEntity GetStatusTree(this IComponentContainer container, bool includeChildren = true, StatusOperation operation = StatusOperation.Undefined)
        {
            var entry = new AudioSystemStatusEntity { Status = getStatus(container, operation) ?? new BaseStatus() };

            if (includeChildren)
            {
                foreach (var child in getStatusChildren(container))
                {
                    var status = getStatus(child, operation);
                    if (status != null)
                    {
                        entry.ChildrenStatus.Add(status);
                    }
                }
            }

            if (container is IFeatureable featureable)
            {
                foreach (var feature in featureable.Features.Where(f => f is IStatusAware))
                {
                    var status = ((IStatusAware)feature).GetStatus(operation);
                    if (status != null)
                    {
                        status.Id = feature.Id.ToString();
                        entry.FeaturesStatus.Add(status);
                    }
                }
            }

            return entry;
        }

        /// <summary>
        /// Applies <paramref name="entry"/> to the container and to its descendants and features. The tree's root path is
        /// <paramref name="sourcePath"/> (empty: the path stored in the entry's status); a tree taken from another container is
        /// applied only with <paramref name="forceReplace"/>, its children mapped onto this container's ones by their relative
        /// path. When not event driven, the pauseable components are
        /// paused while their container's status is set, so that the values are not sent. False when nothing could be applied.
        /// </summary>
        public static bool SetStatusTree(this IComponentContainer container, AudioSystemStatusEntity entry, bool isEventDriven = true, bool forceReplace = false, string sourcePath = "", StatusOperation operation = StatusOperation.Undefined)
        {
            if (entry?.Status == null)
            {
                return false;
            }

            // The root is compared by the id the container gives its own status, as the source tree was.
            var targetPath = getStatus(container, operation)?.Id ?? container.GetContainerPath() ?? string.Empty;
            var rootPath = string.IsNullOrEmpty(sourcePath) ? entry.Status.Id ?? targetPath : sourcePath;
            var replaced = !string.Equals(rootPath, targetPath, StringComparison.OrdinalIgnoreCase);

            if (replaced && !forceReplace)
            {
                return false;
            }

            setStatus(container, entry.Status, isEventDriven, operation);

            if (entry.ChildrenStatus != null)
            {
                foreach (var child in getStatusChildren(container))
                {
                    // The child's status is found by the id the child gives its own status (its path unless it names it
                    // otherwise), taken over to the source container when the tree is replaced.
                    var childId = getStatus(child, operation)?.Id ?? string.Empty;
                    if (replaced && childId.StartsWith(targetPath, StringComparison.OrdinalIgnoreCase))
                    {
                        childId = rootPath + childId.Substring(targetPath.Length);
                    }

                    var status = entry.ChildrenStatus.FirstOrDefault(s => s != null && string.Equals(s.Id, childId, StringComparison.OrdinalIgnoreCase));
                    if (status != null)
                    {
                        setStatus(child, status, isEventDriven, operation);
                    }
                }
            }

            if (entry.FeaturesStatus != null && container is IFeatureable featureable)
            {
                foreach (var feature in featureable.Features.Where(f => f is IStatusAware))
                {
                    var status = entry.FeaturesStatus.FirstOrDefault(s => s != null && s.Id == feature.Id.ToString());
                    if (status != null)
                    {
                        ((IStatusAware)feature).SetStatus(status, operation);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Descendants whose status is kept in the tree, depth first; a container hosting its children's status hides them.
        /// </summary>
        private static IEnumerable<IComponentContainer> getStatusChildren(IComponentContainer container)
        {
            if (container.IsChildrenStatusHost || container.Children == null)
            {
                yield break;
            }

            foreach (var child in container.Children)
            {
                if (child == null)
                {
                    continue;
                }

                yield return child;

                foreach (var descendant in getStatusChildren(child))
                {
                    yield return descendant;
                }
            }
        }

        private static BaseStatus getStatus(IComponentContainer container, StatusOperation operation)
        {
            switch (container)
            {
                case IStatusAware statusAware:
                    return statusAware.GetStatus(operation);
                case ComponentContainer componentContainer:
                    return componentContainer.GetStatus(operation);
                default:
                    return StatusHelper.GetBaseStatus(container, operation);
            }
        }

        private static void setStatus(IComponentContainer container, BaseStatus status, bool isEventDriven, StatusOperation operation)
        {
            var paused = isEventDriven
                ? new List<IPauseable>()
                : container.Components.OfType<IPauseable>().Where(p => !p.IsPaused).ToList();

            foreach (var pauseable in paused)
            {
                pauseable.IsPaused = true;
            }

            try
            {
                switch (container)
                {
                    case IStatusAware statusAware:
                        statusAware.SetStatus(status, operation);
                        break;
                    case ComponentContainer componentContainer:
                        componentContainer.SetStatus(status, operation);
                        break;
                    default:
                        StatusHelper.SetBaseStatus(container, status, operation);
                        break;
                }
            }
            finally
            {
                foreach (var pauseable in paused)
                {
                    pauseable.IsPaused = false;
                }
            }
        }
    }
}
