using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Base of the entity models: names and identity come from the derived model, CreateEntity
    /// builds the entity through InternalCreateEntity.
    /// </summary>
    public abstract class BaseEntityModel : IEntityModel
    {
        public abstract string Name { get; }

        public abstract string ShortName { get; }

        public abstract string Description { get; }

        public abstract string Category { get; }

        public abstract string Manufacturer { get; }

        public abstract string UniqueId { get; }

        public virtual string CompatibilityId => UniqueId;

        public virtual IDeviceFamily DeviceFamily => null;

        public virtual int EntitiesNumber => 1;

        public virtual int SortingIndex => int.MaxValue;

        public virtual bool AreEntitiesDetailed => false;

        /// <summary>
        /// Whether the entities' details are opened from their workspace widget.
        /// </summary>
        public virtual bool AreEntitiesDetailedFromWidget => false;

        public virtual bool IsHidden => false;

        /// <summary>
        /// Creates an entity with the given id (a new id when null).
        /// </summary>
        public virtual IEntity CreateEntity(Guid? id)
        {
            return InternalCreateEntity(id);
        }

        public IEntity CreateEntity()
        {
            return CreateEntity(null);
        }

        protected abstract IEntity InternalCreateEntity(Guid? id);

        /// <summary>
        /// The type of the entities this model creates.
        /// </summary>
        public virtual Type GetCreateEntityType()
        {
            return typeof(IEntity);
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Entity model that gives the state details of its entities' components: derived models
        /// look them up by state descriptor (and, where they have such a register, by enum id).
        /// </summary>
        public abstract class ComponentAware : BaseEntityModel, IComponentAwareEntityModel
        {
            protected abstract bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details);

            /// <summary>
            /// Details registered under an enum id; a model without such a register has none.
            /// </summary>
            protected virtual bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
            {
                details = null;
                return false;
            }

            public virtual T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails
            {
                if (TryGetStateDetails(descriptor, out T details))
                {
                    return details;
                }

                throw new KeyNotFoundException($"No state details of type '{typeof(T)}' for descriptor '{descriptor?.Name}' in model '{Name}'");
            }

            public virtual bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails
            {
                if (descriptor != null && TryExtractStateDetails(descriptor, out IStateDetails found) && found is T typed)
                {
                    details = typed;
                    return true;
                }

                details = default;
                return false;
            }

            public T GetStateDetails<T>(Enum stateDetailsId) where T : IStateDetails
            {
                if (stateDetailsId != null && TryExtractStateDetails(stateDetailsId, out IStateDetails found) && found is T typed)
                {
                    return typed;
                }

                throw new KeyNotFoundException($"No state details of type '{typeof(T)}' for '{stateDetailsId}' in model '{Name}'");
            }
        }
    }
}
