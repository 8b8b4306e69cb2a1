/*
 * Presents a rack model's remoteable entities as a list of EntityCommonWrapper items kept in
 * ascending rack-position order. OnActivate adds wrappers for entities not yet listed, and the
 * model's EntityAdded and EntityRemoved events keep the list current afterwards. When a wrapper is
 * removed, or the view closes, the gain links between each channel and its gain provider are
 * undone. Disposal happens in two parts: wrappers are disposed as managed resources, while the
 * bound list is cleared in the UI-thread stage.
 */
using Caliburn.Micro;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace DalroVio.Audio.Rack
{
    /// <summary>
    /// Exported for MEF composition under its own type.
    /// </summary>
    [Export]
    public class BaseRackViewModel : BaseEntityViewModel<BaseRack>, DalroVio.MVVM.Windows.Interfaces.IHaveOpeningSize
    {
        private Size m_OpeningSize;
        public BindableCollection<EntityCommonWrapper> RackedEntities { get; private set; }
        /// <summary>
        /// Notifies only when the new size differs from the stored one, so setting an equal size
        /// raises nothing.
        /// </summary>
        public Size OpeningSize
        {
            get
            {
                return m_OpeningSize;
            }
            set
            {
                if (value != m_OpeningSize)
                {
                    m_OpeningSize = value;
                    NotifyOfPropertyChange();
                }
            }
        }

        public BaseRackViewModel()
            : base()
        {
            RackedEntities = new BindableCollection<EntityCommonWrapper>();
        }

        /// <summary>
        /// Removing each handler before adding it means repeated calls still leave exactly one
        /// subscription per event, so one model event never produces two wrappers.
        /// </summary>
        protected override void AttachEntityEvents()
        {
            base.AttachEntityEvents();
            //Make sure to be safe
            Model.EntityAdded -= OnBaseRackEntityAdded;
            Model.EntityRemoved -= OnBaseRackEntityRemoved;

            Model.EntityAdded += OnBaseRackEntityAdded;
            Model.EntityRemoved += OnBaseRackEntityRemoved;
        }

        protected override void DetachEntityEvents()
        {
            base.DetachEntityEvents();
            Model.EntityAdded -= OnBaseRackEntityAdded;
            Model.EntityRemoved -= OnBaseRackEntityRemoved;
        }

        /// <summary>
        /// Each wrapper unhooks its entity and disposes its modules here, before the base class
        /// continues its own disposal.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            foreach (var wrapper in RackedEntities)
                wrapper.Dispose();

            base.DisposeManagedResources();
        }

        /// <summary>
        /// The bound list is cleared in the UI-thread stage so the view sees the change on its own
        /// thread.
        /// </summary>
        protected override void DisposeUiThreadResources()
        {
            RackedEntities.Clear();
            base.DisposeUiThreadResources();
        }

        /// <summary>
        /// Picks the RemoteableEntity items from the model and wraps each one that no existing
        /// wrapper already holds, compared by reference, so reactivating adds no duplicates.
        /// AddSorted places each wrapper by RackPosition: with positions 1 and 4 listed, a new
        /// entity at position 3 goes between them.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            var remoteableEntities = Model.Entities.OfType<RemoteableEntity>();
            foreach (var remote in remoteableEntities)
            {
                var localCopy = remote;
                //Make sure is not entity in inside the collection already
                if (
                    RackedEntities.All(ecw => ecw.Entity != localCopy))
                {
                    var wrapper = new EntityCommonWrapper(remote);
                    RackedEntities.AddSorted(wrapper, EntityCommonWrapper.EntityCommonWrapperRackPositionComparer.Instance);
                }
            }
        }

        /// <summary>
        /// Links are undone only when the view is closing; a plain deactivation leaves them in
        /// place for the next activation.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                foreach(var EntityCommonWrapper in RackedEntities)
                {
                    foreach (var module in EntityCommonWrapper.Modules)
                    {
                        foreach(var singleChannel in module.Channels)
                        {
                            var provideGain = singleChannel.Channel as DalroVio.Audio.Common.Interfaces.IProvideGain;
                            // All three must be present: the channel must provide gain, and both
                            // the wrapper's gain and the provider's gain must exist before both
                            // sides are unlinked.
                            if(provideGain != null &&singleChannel.Gain != null && provideGain.ProvideGain != null)
                            {
                                singleChannel.Gain.UnLinkComponent();
                                provideGain.ProvideGain.UnLinkComponent();
                            }
                        }
                    }
                }
            }
            base.OnDeactivate(close);
        }

        /// <summary>
        /// Ignores entities that are not remoteable or have no wrapper, then unlinks gains on the
        /// calling thread before removing the wrapper.
        /// </summary>
        private void OnBaseRackEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if (!(e.Entity is RemoteableEntity))
                return;

            var rackedEntity = RackedEntities.FirstOrDefault(ecw => ecw.Entity == e.Entity);
            if (rackedEntity == null)
                return;

            foreach (var module in rackedEntity.Modules)
            {
                foreach (var singleChannel in module.Channels)
                {
                    if (singleChannel.Channel is DalroVio.Audio.Common.Interfaces.IProvideGain && singleChannel.Gain != null && ((DalroVio.Audio.Common.Interfaces.IProvideGain)singleChannel.Channel).ProvideGain != null)
                    {
                        singleChannel.Gain.UnLinkComponent();
                        ((DalroVio.Audio.Common.Interfaces.IProvideGain)singleChannel.Channel).ProvideGain.UnLinkComponent();
                    }
                }
            }

            // Execute.OnUIThread runs the removal on the UI thread, so the bound collection only
            // changes there.
            Execute.OnUIThread(() =>
            {
                RackedEntities.Remove(rackedEntity);
            });
        }

        /// <summary>
        /// The wrapper is built on the thread that raised the event, and only the sorted insert
        /// into the bound list is sent to the UI thread.
        /// </summary>
        private void OnBaseRackEntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (!(e.Entity is RemoteableEntity))
                return;
            var entity = new EntityCommonWrapper((RemoteableEntity)e.Entity);
            Execute.OnUIThread(() => {
                RackedEntities.AddSorted(entity, EntityCommonWrapper.EntityCommonWrapperRackPositionComparer.Instance);
            });
        }
    }
}
