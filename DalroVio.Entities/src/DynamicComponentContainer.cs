using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Container whose components and children are added and removed at run time; each change is
    /// reported through ComponentsChanged or ChildrenChanged. LinkedContainer is the container this
    /// one was linked from (see IComponentContainerExtensions.LinksComponents).
    /// </summary>
    public class DynamicComponentContainer : ComponentContainer, IDynamicComponentContainer
    {
        private readonly List<IComponent> m_Components = new List<IComponent>();
        private readonly List<IComponentContainer> m_Children = new List<IComponentContainer>();
        private IComponentContainer m_Parent;
        private readonly string m_Name;
        private readonly string m_Description;

        public event EventHandler<ComponentsCollectionChangedEventArgs> ComponentsChanged;
        public event EventHandler<ChildrenCollectionChangedEventArgs> ChildrenChanged;

        public DynamicComponentContainer(IComponentContainer parent, string name, string description)
        {
            m_Parent = parent;
            m_Name = name;
            m_Description = description;
        }

        public DynamicComponentContainer LinkedContainer { get; set; }

        protected override string GetContainerName() => m_Name;

        protected override string GetContainerDescription() => m_Description ?? string.Empty;

        protected override IComponentContainer GetParent() => m_Parent;

        protected void SetParent(IComponentContainer parent)
        {
            if (!ReferenceEquals(m_Parent, parent))
            {
                m_Parent = parent;
                OnContainerPathChanged();
            }
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            lock (m_Components)
            {
                return m_Components.ToArray();
            }
        }

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            lock (m_Children)
            {
                return m_Children.ToArray();
            }
        }

        public virtual void AddComponent(IComponent component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));
            lock (m_Components)
            {
                if (m_Components.Contains(component))
                {
                    return;
                }
                m_Components.Add(component);
            }
            ComponentsChanged?.Invoke(this, new ComponentsCollectionChangedEventArgs(new[] { component }, null));
        }

        public virtual bool RemoveComponent(IComponent component)
        {
            bool removed;
            lock (m_Components)
            {
                removed = m_Components.Remove(component);
            }
            if (removed)
            {
                ComponentsChanged?.Invoke(this, new ComponentsCollectionChangedEventArgs(null, new[] { component }));
            }
            return removed;
        }

        public virtual void AddChild(IComponentContainer child)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            lock (m_Children)
            {
                if (m_Children.Contains(child))
                {
                    return;
                }
                m_Children.Add(child);
            }
            ChildrenChanged?.Invoke(this, new ChildrenCollectionChangedEventArgs(new[] { child }, null));
        }

        public virtual bool RemoveChild(IComponentContainer child)
        {
            bool removed;
            lock (m_Children)
            {
                removed = m_Children.Remove(child);
            }
            if (removed)
            {
                ChildrenChanged?.Invoke(this, new ChildrenCollectionChangedEventArgs(null, new[] { child }));
            }
            return removed;
        }
    }
}
