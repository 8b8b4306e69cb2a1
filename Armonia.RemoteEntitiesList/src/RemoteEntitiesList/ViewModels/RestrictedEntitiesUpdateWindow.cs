/*
 * Screen that lists restricted entity updates and tracks whether any of them is still running. The
 * constructor subscribes to each entity's PropertyChanged and recomputes IsUpdating whenever an
 * entity's IsUpdating changes. SignalClose does nothing while an update runs; once all are idle,
 * it asks the shell to rediscover remote entities and then closes.
 */
using Armonia.RemoteEntitiesList.Models;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Armonia.RemoteEntitiesList.ViewModels
{
    public class RestrictedEntitiesUpdateWindow : BaseScreen
    {
        private bool m_isUpdating;

        public List<RestrictedUpdateableEntity> Entities { get; }
        public bool IsUpdating
        {
            get => m_isUpdating;
            private set
            {
                if (m_isUpdating == value) { return; }
                m_isUpdating = value;
                NotifyOfPropertyChange();
            }
        }

        public RestrictedEntitiesUpdateWindow(List<RestrictedUpdateableEntity> entities)
        {
            Entities = entities;
            foreach (RestrictedUpdateableEntity e in entities)
                e.PropertyChanged += Entity_PropertyChanged;

            // Initial sync, since entities may already be updating when they are passed in;
            // without it IsUpdating would stay false until the next change.
            updateIsUpdating();
        }

        private void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RestrictedUpdateableEntity.IsUpdating))
                updateIsUpdating();
        }

        private void updateIsUpdating()
        {
            IsUpdating = Entities.Any(x => x.IsUpdating);
        }

        public void SignalClose()
        {
            if (IsUpdating) { return; }

            IoC.Get<IShell>().DiscoveryRemoteEntities();
            TryClose();
        }
    }
}
