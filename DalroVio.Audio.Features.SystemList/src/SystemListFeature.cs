using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;

namespace DalroVio.Audio.Features.SystemList
{
    /// <summary>
    /// The system list of one audio system: a row wrapper for every remoteable entity of the system,
    /// kept current as entities are added and removed. All features share their factory, and so its
    /// scheduler (LocalFactory.ScheduledTasks).
    /// </summary>
    public class SystemListFeature : Feature, INotifyPropertyChanged
    {
        private readonly ObservableCollection<RemoteableEntityWrapper> m_RemoteableEntities = new ObservableCollection<RemoteableEntityWrapper>();

        public event PropertyChangedEventHandler PropertyChanged;

        public SystemListFeatureFactory LocalFactory { get; private set; }

        public ObservableCollection<RemoteableEntityWrapper> RemoteableEntities
        {
            get { return m_RemoteableEntities; }
        }

        public SystemListFeature(SystemListFeatureFactory factory)
            : base(factory)
        {
            LocalFactory = factory;
        }

        protected override void OnAttached()
        {
            var system = Target as BaseEntitySystem;
            if (system == null)
                return;

            foreach (var entity in system.Entities.OfType<IRemoteableEntity>())
                m_RemoteableEntities.Add(new RemoteableEntityWrapper(entity));

            system.EntityAdded += OnEntityAdded;
            system.EntityRemoved += OnEntityRemoved;
        }

        protected override void OnDetached()
        {
            var system = Target as BaseEntitySystem;
            if (system != null)
            {
                system.EntityAdded -= OnEntityAdded;
                system.EntityRemoved -= OnEntityRemoved;
            }

            m_RemoteableEntities.Clear();
        }

        private void OnEntityAdded(object sender, EntityAddedEventArgs e)
        {
            var entity = e.Entity as IRemoteableEntity;
            if (entity != null)
                m_RemoteableEntities.Add(new RemoteableEntityWrapper(entity));
        }

        private void OnEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            var wrapper = m_RemoteableEntities.FirstOrDefault(w => w.Entity == e.Entity);
            if (wrapper != null)
                m_RemoteableEntities.Remove(wrapper);
        }
    }
}
