using System;
using System.Collections.Generic;

namespace DalroVio.Entities
{
    /// <summary>
    /// Entity with no device behind it (offline models, racks, drawings): its values are only the
    /// local ones and are saved and loaded through its status.
    /// </summary>
    public class NotRemoteableEntity : Entity
    {
        public NotRemoteableEntity(IEntityModel model, Guid? id)
            : base(model, id)
        {
        }

        /// <summary>
        /// Not remoteable entity whose components live in one block wrapper (a zone, a group): the
        /// wrapper is created on first use by GetWrapper and is the entity's only child, so its
        /// components are found through the entity and disposed with it.
        /// </summary>
        /// <typeparam name="T">Type of the block wrapper.</typeparam>
        public abstract class BlockBased<T> : NotRemoteableEntity
            where T : class, IComponentContainer
        {
            private T m_wrapper;

            protected BlockBased(IEntityModel model, Guid? id)
                : base(model, id)
            {
            }

            /// <summary>
            /// The block wrapper holding the entity's components.
            /// </summary>
            public T Wrapper => m_wrapper ??= GetWrapper();

            /// <summary>
            /// Creates the block wrapper; called once, on the first read of Wrapper.
            /// </summary>
            protected abstract T GetWrapper();

            protected override IEnumerable<IComponentContainer> GetChildren()
            {
                yield return Wrapper;
            }

            /// <summary>
            /// Hook run before a status is applied.
            /// </summary>
            protected virtual void OnSetStatusBegan()
            {
            }

            /// <summary>
            /// Hook run after a status is applied, also when applying it failed.
            /// </summary>
            protected virtual void OnSetStatusEnded()
            {
            }

            protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
            {
                OnSetStatusBegan();
                try
                {
                    base.InnerSetStatus(status, operation);
                }
                finally
                {
                    OnSetStatusEnded();
                }
            }
        }
    }
}
