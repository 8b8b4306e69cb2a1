using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Features
{
    /// <summary>
    /// A feature a <see cref="FeatureFactory"/> generates for one <see cref="IFeatureable"/> item and attaches to
    /// its <see cref="IFeatureable.Features"/>. Name, description and id are the generating factory's.
    /// </summary>
    public abstract class Feature : IDisposable, IViewModelable
    {
        private readonly FeatureFactory m_factory;
        private IFeatureable m_target;
        private bool m_isDisposed;

        protected Feature(FeatureFactory factory)
        {
            m_factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        /// <summary>
        /// Gets the factory that generated this feature
        /// </summary>
        public FeatureFactory Factory => m_factory;

        /// <summary>
        /// Gets the item this feature is attached to, or null while detached
        /// </summary>
        public IFeatureable Target => m_target;

        /// <summary>
        /// Gets the feature id (the id of its factory)
        /// </summary>
        public Guid Id => m_factory.Guid;

        public string Name => m_factory.Name;

        public string Description => m_factory.Description;

        internal void _Attach(IFeatureable target)
        {
            m_target = target;
            OnAttached();
        }

        internal void _Detach()
        {
            OnDetached();
            m_target = null;
        }

        /// <summary>
        /// Called once the feature is in its target's feature collection; <see cref="Target"/> is set.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called after the feature left its target's feature collection; <see cref="Target"/> is still set.
        /// </summary>
        protected virtual void OnDetached()
        {
        }

        public void Dispose()
        {
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
