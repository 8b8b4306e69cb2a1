/*
 * Counts the remoteable entities in the audio system and how many of them are currently usable
 * online, exposing both as notifying properties. OnInitialize subscribes to the audio system's
 * link, entity and remote-wrapper events. Those handlers, together with per-object PropertyChanged
 * subscriptions, trigger recounts. Each recount queries the whole audio system again instead of
 * adjusting a running total, so repeated events only redo the same count. Nothing is counted until
 * the first event arrives, so both counts stay 0 after initialization.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Audio.Windows;

namespace Armonia.UI.ViewModels.StatusBar
{
    public class OnlineStatusBarItem : StatusBarItem
    {
        #region Members

        private int m_nbItems;
        private int m_nbOnlineItems;

        #endregion

        #region Properties

        public int NbItems
        {
            get { return m_nbItems; }
            set
            {
                if (m_nbItems == value)
                    return;

                m_nbItems = value;
                NotifyOfPropertyChange(() => NbItems);
            }
        }

        public int NbOnlineItems
        {
            get { return m_nbOnlineItems; }
            set
            {
                if (m_nbOnlineItems == value)
                    return;

                m_nbOnlineItems = value;
                NotifyOfPropertyChange(() => NbOnlineItems);
            }
        }

        #endregion

        #region Constructors

        public OnlineStatusBarItem(Guid? guid = null) : base(guid)
        {
        }

        #endregion

        #region Events
        /// <summary>
        /// Detaches the handler attached in audioSystem_RemoteEntityWrapperAdded, so a removed
        /// wrapper stops triggering recounts.
        /// </summary>
        private void audioSystem_RemoteEntityWrapperRemoved(object sender, RemoteEntityWrapperRemovedEventArgs e)
        {
            e.Wrapper.PropertyChanged -= Entity_PropertyChanged;
        }

        private void audioSystem_RemoteEntityWrapperAdded(object sender, RemoteEntityWrapperAddedEventArgs e)
        {
            e.Wrapper.PropertyChanged += Entity_PropertyChanged;
        }

        /// <summary>
        /// Only these five connection-related properties lead to a recount; a change to any other
        /// property is ignored.
        /// </summary>
        private void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RemoteableEntity.IsConnected))
                || e.PropertyName.Equals(nameof(RemoteableEntity.IsBusy))
                || e.PropertyName.Equals(nameof(RemoteableEntity.IsLinkActive))
                || e.PropertyName.Equals(nameof(RemoteableEntity.IsInitializing))
                || e.PropertyName.Equals(nameof(RemoteableEntity.IsRealigning)))
            {
                updateOnlineItems();
            }
        }

        private void audioSystem_LinkRemoved(object sender, LinkRemovedEventArgs e)
        {
            updateOnlineItems();
        }

        private void audioSystem_LinkCreated(object sender, LinkCreatedEventArgs e)
        {
            updateOnlineItems();
        }

        /// <summary>
        /// A new entity changes the total but not the online count; its later state changes reach
        /// updateOnlineItems through the handler attached here.
        /// </summary>
        private void onEntityAdded(object sender, DalroVio.Entities.EntityAddedEventArgs e)
        {
            updateItemsCount();
            e.Entity.PropertyChanged += Entity_PropertyChanged;
        }

        /// <summary>
        /// A removal can drop an online entity, so both counts are redone; the handler is detached
        /// so the removed entity no longer triggers updates.
        /// </summary>
        private void onEntityRemoved(object sender, DalroVio.Entities.EntityRemovedEventArgs e)
        {
            updateItemsCount();
            updateOnlineItems();
            e.Entity.PropertyChanged -= Entity_PropertyChanged;
        }
        #endregion

        #region Methods
        private void updateItemsCount()
        {
            // NbItems counts every RemoteableEntity in the audio system, whether linked or not.
            _ = Task.Factory.StartNewRecursive(() =>
            {
                NbItems = IoC.Get<IAudioPluginHost>()
                    .AudioSystem.Entities.OfType<RemoteableEntity>()
                    .Count();
            });
        }

        private void updateOnlineItems()
        {
            Task.Factory.StartNewRecursive(() =>
            {
                // Example: 5 remote entries, 4 of them linked and connected, 3 of those with a
                // non-null Entity whose link is active, and 1 of these busy, give NbOnlineItems =
                // 2.
                NbOnlineItems = IoC.Get<IAudioPluginHost>()
                    .AudioSystem.RemoteEntities
                    .Where(x => x.IsLinked && x.IsConnected)
                    .Select(x => x.Entity)
                    .Where(x => x != null && x.IsLinkActive)
                    .Count(remote => !remote.IsBusy && !remote.IsInitializing && !remote.IsRealigning);
            });
        }
        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Wrapper events and entity events both attach Entity_PropertyChanged, and each kind
            // of object is watched and released through its own add/remove pair.
            var audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
            audioSystem.LinkCreated += audioSystem_LinkCreated;
            audioSystem.LinkRemoved += audioSystem_LinkRemoved;
            audioSystem.EntityAdded += onEntityAdded;
            audioSystem.EntityRemoved += onEntityRemoved;
            audioSystem.RemoteEntityWrapperAdded += audioSystem_RemoteEntityWrapperAdded;
            audioSystem.RemoteEntityWrapperRemoved += audioSystem_RemoteEntityWrapperRemoved;
        }
    }
}
