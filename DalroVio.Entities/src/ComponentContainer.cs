/*
 * Base for a node in a tree of containers that hold components and child containers. The interface
 * members forward to protected virtual hooks, and by default a container has no components and no
 * children. The path is the parent's path, a dot and the container's own name; it is cached until
 * OnContainerPathChanged clears it. Searches walk the tree depth-first, and disposal handles
 * components, then children, then other references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    public abstract class ComponentContainer : DisposablePropertyChangedBase, IComponentContainer
    {
        public event EventHandler<EventArgs> ContainerPathChanged;

        /// <summary>
        /// Explicit implementations forward to protected hooks, so subclasses customise behaviour
        /// by overriding the hooks rather than the interface members.
        /// </summary>
        IEnumerable<IComponentContainer> IComponentContainer.Children => GetChildren();
        IEnumerable<IComponent> IComponentContainer.Components => GetComponents();
        String IComponentContainer.ContainerName => GetContainerName();
        String IComponentContainer.Description => GetContainerDescription();
        Boolean IComponentContainer.IsChildrenStatusHost => GetIsChildrenStatusHost();
        IComponentContainer IComponentContainer.Parent => GetParent();

        /// <summary>
        /// Null means the path has not been built yet, or was cleared by OnContainerPathChanged.
        /// </summary>
        String m_cachedContainerPath;

        protected abstract String GetContainerName();
        protected abstract IComponentContainer GetParent();

        protected virtual void DisposeChild(IComponentContainer child)
        {
        }

        protected virtual void DisposeComponent(IComponent component)
        {
        }

        /// <summary>
        /// Each item first goes to its hook and is then disposed if it implements IDisposable; null
        /// children are skipped.
        /// </summary>
        protected virtual void DisposeComponents()
        {
            foreach (var component in GetComponents())
            {
                DisposeComponent(component);
                (component as IDisposable)?.Dispose();
            }

            foreach (var child in GetChildren().Where(x => x != null))
            {
                DisposeChild(child);
                (child as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Sealed, so subclasses take part in disposal only through the hooks, which run in this
        /// order: components, children, then DisposeReferences.
        /// </summary>
        protected sealed override void DisposeManagedResources()
        {
            DisposeComponents();
            DisposeReferences();
        }

        protected virtual void DisposeReferences()
        {
        }

        protected virtual IEnumerable<IComponentContainer> GetChildren()
        {
            yield break;
        }

        protected virtual IEnumerable<IComponent> GetComponents()
        {
            yield break;
        }

        protected virtual String GetContainerDescription()
        {
            return String.Empty;
        }

        protected virtual Boolean GetIsChildrenStatusHost()
        {
            return false;
        }

        protected virtual Boolean IsValidContainerForPath(IComponentContainer container)
        {
            return true;
        }

        protected virtual void OnContainerPathChanged()
        {
            // Only this container's cache is cleared; children keep their own cached paths, which
            // contain this one's path.
            m_cachedContainerPath = null;
            ContainerPathChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void SetComponentsPauseState(Boolean pause)
        {
            // Covers only this container's own IPauseable components and does not recurse into
            // children.
            foreach (var component in GetComponents().OfType<IPauseable>())
            {
                component.IsPaused = pause;
            }
        }

        /// <summary>
        /// A lazy iterator that yields this container's matches first and then each child's matches
        /// in child order; for example, if container A holds c1 and its child B holds c2, the
        /// result is c1 then c2.
        /// </summary>
        public virtual IEnumerable<T> FindComponents<T>() where T : IComponent
        {
            var components = GetComponents().OfType<T>();
            foreach (var component in components)
            {
                yield return component;
            }

            var childComponents = GetChildren().SelectMany(child => child.FindComponents<T>());
            foreach (var childComponent in childComponents)
            {
                yield return childComponent;
            }
        }

        public virtual IEnumerable<T> FindComponents<T>(Predicate<T> predicate) where T : IComponent
        {
            // The predicate is applied only as the result is enumerated.
            return this.FindComponents<T>().Where(component => predicate(component));
        }

        public virtual IComponent GetComponentFromPath(String componentPath)
        {
            var containerPath = this.GetContainerPath();

            // A case-insensitive prefix test that only prunes subtrees: with path "Rack.Amp1", a
            // query for "Rack.Amp2.Gain" returns null at once, while "Rack.Amp10.Gain" still
            // passes and is settled by the exact match below.
            if (!componentPath.StartsWith(containerPath, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            foreach (var component in this.GetComponents())
            {
                if (component.GetComponentPath().Equals(componentPath, StringComparison.OrdinalIgnoreCase))
                    return component;
            }

            // Children are searched lazily, and the search stops at the first one that returns a
            // component.
            return this.GetChildren()
                .Select(childContainer => childContainer.GetComponentFromPath(componentPath))
                .FirstOrDefault(component => component != null);
        }

        public String GetContainerPath()
        {
            // The field is read into a local once, so a concurrent clear cannot turn the returned
            // value into null.
            var cachedPath = m_cachedContainerPath;
            if (cachedPath != null)
                return cachedPath;

            var stringBuilder = new StringBuilder();
            var parent = GetParent();
            // A parent rejected by IsValidContainerForPath adds nothing, and the path is then just
            // this container's name; otherwise a parent at "Rack" and the name "Amp1" give
            // "Rack.Amp1".
            if (parent != null && this.IsValidContainerForPath(parent))
            {
                stringBuilder.Append(parent.GetContainerPath());
                stringBuilder.Append(".");
            }

            stringBuilder.Append(this.GetContainerName());
            cachedPath = stringBuilder.ToString();
            m_cachedContainerPath = cachedPath;
            return cachedPath;
        }

        public virtual BaseStatus GetStatus(StatusOperation operation = StatusOperation.Undefined)
        {
            return StatusHelper.GetBaseStatus(this, operation);
        }

        public virtual void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
        {
            StatusHelper.SetBaseStatus(this, status, operation);
        }

        public virtual Guid ViewModelGroupId
        {
            get
            {
                // The root itself returns Guid.Empty; every other container returns its root's
                // value, which under this base implementation is also Guid.Empty unless the root
                // overrides the property.
                var root = this.RootElement();
                if (root == this)
                    return Guid.Empty;
                return root == null ? Guid.Empty : root.ViewModelGroupId;
            }
        }
    }
}
