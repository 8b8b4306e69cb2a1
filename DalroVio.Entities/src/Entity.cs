using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Base of the entities: a component container built from a model, with an id, a name and a
    /// parent container. The container name is the entity name, so renaming changes the paths of all
    /// its components.
    /// </summary>
    public abstract class Entity : ComponentContainer, IEntity, IStatusAware, IViewModelable
    {
        private string m_Name;
        private IComponentContainer m_Parent;

        protected Entity(IEntityModel model, Guid? id)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            Id = id ?? Guid.NewGuid();
        }

        public Guid Id { get; }

        public IEntityModel Model { get; }

        /// <summary>
        /// The name given to the entity; the model name until one is given.
        /// </summary>
        public virtual string Name
        {
            get => m_Name ?? Model.Name;
            set
            {
                if (!string.Equals(m_Name, value))
                {
                    m_Name = value;
                    OnPropertyChanged(nameof(Name));
                    OnContainerPathChanged();
                }
            }
        }

        public IComponentContainer Parent
        {
            get => m_Parent;
            set
            {
                if (!ReferenceEquals(m_Parent, value))
                {
                    m_Parent = value;
                    OnPropertyChanged(nameof(Parent));
                    OnContainerPathChanged();
                }
            }
        }

        protected override string GetContainerName() => Name;

        protected override IComponentContainer GetParent() => m_Parent;

        protected override string GetContainerDescription() => Model.Description;

        /// <summary>
        /// Applies a status; derived entities extend InnerSetStatus.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
        {
            InnerSetStatus(status, operation);
        }

        protected virtual void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
        {
            base.SetStatus(status, operation);
        }

        public override string ToString()
        {
            return $"{Name} [{Id}]";
        }
    }
}
