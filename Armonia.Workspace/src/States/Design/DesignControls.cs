/*
 * Runs the workspace state for placing controls and for unlinking GPIs from selected speakers. It
 * keeps three flags that say whether priority input GPIs, scene selectors and standby GPIs have
 * reached their maximum counts in the audio system. These flags are recomputed when the state
 * activates, and through handlers on the audio system's add, remove and reset events. Those
 * handlers are attached and detached with the base class's workspace event hooks. A fourth flag,
 * CanUnlink, follows the workspace's selected speakers. Add actions forward to the current
 * workspace or to the offline object finder, and drag and move requests are filtered by item type
 * and by the shell's interaction lock.
 */
using System.Linq;
using Armonia.UI.OfflineObjFinder;
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels.RubberBand.Design;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Controls.Designer;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using Armonia.UI.Shell;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using System.Collections.Specialized;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;

namespace Armonia.Workspace.States.Design
{
    /// <summary>
    /// Implements the state of the workspace where controls such as GPIs, selectors, images and notes can be added.
    /// </summary>
    public class DesignControls : AclRestrictedWorkspaceState
    {
        #region Fields
        
        /// <summary>
        /// Resolved once in the constructor. Its events are subscribed in AttachWorkspaceEvents,
        /// and its entity list is what the update methods count.
        /// </summary>
        private readonly AudioSystem m_audioSystem;

        /// <summary>
        /// Each of these three flags is true when the matching entity type has reached its maximum
        /// count. They are written only through their properties so that change notifications fire.
        /// </summary>
        private bool m_alreadyExistsPriorityInputGpi;
        private bool m_alreadyExistsSceneSelector;
        private bool m_alreadyExistsStandbyGpi;
        /// <summary>
        /// True when at least one selected physical entity has a GPI assigned.
        /// </summary>
        private bool m_canUnlink;

        #endregion

        #region Protected Properties

        protected override string AclId
        {
            get { return "ARMONIA.PLUGINS.8640ea91-4c41-4348-9dfd-6b676da8d4bb.CONTROLS"; }
        }

        #endregion Protected Properties

        #region Properties

        /// <summary>
        /// The setter returns early on an unchanged value, so the update methods can be called on
        /// every event without raising redundant notifications.
        /// </summary>
        public bool AlreadyExistsPriorityInputGpi
        {
            get { return m_alreadyExistsPriorityInputGpi; }
            set
            {
                if (m_alreadyExistsPriorityInputGpi == value)
                    return;

                m_alreadyExistsPriorityInputGpi = value;
                OnPropertyChanged();
            }
        }

        public bool AlreadyExistsSceneSelector
        {
            get { return m_alreadyExistsSceneSelector; }
            set
            {
                if (m_alreadyExistsSceneSelector == value)
                    return;

                m_alreadyExistsSceneSelector = value;
                OnPropertyChanged();
            }
        }

        public bool AlreadyExistsStandbyGpi
        {
            get { return m_alreadyExistsStandbyGpi; }
            set
            {
                if (m_alreadyExistsStandbyGpi == value)
                    return;

                m_alreadyExistsStandbyGpi = value;
                OnPropertyChanged();
            }
        }

        public override bool CanSelectWsGraphicComponents
        {
            get { return true; }
        }

        public bool CanUnlink
        {
            get { return m_canUnlink; }
            set
            {
                if (m_canUnlink == value)
                    return;

                m_canUnlink = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Name of the workspace state.
        /// </summary>
        public override string Name
        {
            get
            {
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Design_Controls);
            }
        }

        public override bool ShowTopButtonBars
        {
            get { return true; }
        }
        
        #endregion Properties

        #region Constructor

        public DesignControls(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
            m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
        }

        #endregion Constructor

        #region Event Handlers

        /// <summary>
        /// The event arguments are not inspected, so an entity of any type triggers all three
        /// recounts.
        /// </summary>
        private void audioSystemOnEntityAdded(object sender, EntityAddedEventArgs e)
        {
            updateAlreadyExistsPriorityInputGpi();
            updateAlreadyExistsSceneSelector();
            updateAlreadyExistsStandbyGpi();
        }

        private void audioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            updateAlreadyExistsPriorityInputGpi();
            updateAlreadyExistsSceneSelector();
            updateAlreadyExistsStandbyGpi();
        }

        /// <summary>
        /// A reset can replace the entity list wholesale, so all three flags are recounted. Each
        /// recount is independent, so their order doesn't matter.
        /// </summary>
        private void audioSystemOnResetted(object sender, AudioSystemResettedEventArgs e)
        {
            updateAlreadyExistsSceneSelector();
            updateAlreadyExistsStandbyGpi();
            updateAlreadyExistsPriorityInputGpi();
        }

        private void selectedSpeakersOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Recomputed from the whole current selection rather than from the change delta. For
            // example, selecting two speakers of which one has an AssignedGpi gives true, and
            // emptying the selection gives false.
            CanUnlink = CurrentWorkspace.SelectedSpeakers.OfType<IPhysicalEntity>().Any(p => p.AssignedGpi != null);
        }


        #endregion Event Handlers

        #region Private Methods

        private void updateAlreadyExistsPriorityInputGpi()
        {
            // True when the count is at least the maximum. For example, with a maximum of 2 and
            // two such GPIs present the flag becomes true, and removing one sets it back to false.
            AlreadyExistsPriorityInputGpi = m_audioSystem.Entities.OfType<IPrioritySourceGpiEntity>().CountGreaterOrEqualThan<IPrioritySourceGpiEntity>(AudioSystem.MaxPriorityInputCount);
        }

        private void updateAlreadyExistsSceneSelector()
        {
            AlreadyExistsSceneSelector = m_audioSystem.Entities.OfType<ISceneSelectorEntity>().CountGreaterOrEqualThan<ISceneSelectorEntity>(AudioSystem.MaxSceneSelectorCount);
        }

        private void updateAlreadyExistsStandbyGpi()
        {
            AlreadyExistsStandbyGpi = m_audioSystem.Entities.OfType<ISysStandbyGpiEntity>().CountGreaterOrEqualThan<ISysStandbyGpiEntity>(AudioSystem.MaxSysStandbyCount);
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// CollectionChanged is subscribed on CurrentWorkspace's selection, not on the workspace
        /// parameter. Attach and detach must stay paired, because subscribing twice would run each
        /// handler twice per event.
        /// </summary>
        protected override void AttachWorkspaceEvents(Armonia.Workspace.ViewModels.Workspace workspace)
        {
            base.AttachWorkspaceEvents(workspace);

            m_audioSystem.EntityAdded += audioSystemOnEntityAdded;
            m_audioSystem.EntityRemoved += audioSystemOnEntityRemoved;

            m_audioSystem.Resetted += audioSystemOnResetted;
            CurrentWorkspace.SelectedSpeakers.CollectionChanged += selectedSpeakersOnCollectionChanged;
        }

        /// <summary>
        /// Mirrors the attach steps in reverse order: the handlers are removed first, then the base
        /// class detaches.
        /// </summary>
        protected override void DetachWorkspaceEvents(Armonia.Workspace.ViewModels.Workspace workspace)
        {
            m_audioSystem.EntityAdded -= audioSystemOnEntityAdded;
            m_audioSystem.EntityRemoved -= audioSystemOnEntityRemoved;

            m_audioSystem.Resetted -= audioSystemOnResetted;
            CurrentWorkspace.SelectedSpeakers.CollectionChanged -= selectedSpeakersOnCollectionChanged;

            base.DetachWorkspaceEvents(workspace);
        }

        protected override BaseRubberBand InitializeRubberBand()
        {
            return new Add(this);
        }

        /// <summary>
        /// Recounts on activation so the flags match the entity list as it is now, independently of
        /// any events received earlier.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            updateAlreadyExistsSceneSelector();
            updateAlreadyExistsStandbyGpi();
            updateAlreadyExistsPriorityInputGpi();
        }
        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// The boolean passed to the workspace selects the variant. These methods pair false with
        /// the amplifier variant and true with the speaker variant, for images, notes and
        /// standalone view hosts alike.
        /// </summary>
        public void AddAmplifierImage()
        {
            CurrentWorkspace.AddImage(false);
        }

        public void AddAmplifierNote()
        {
            CurrentWorkspace.AddNote(false);
        }

        public void AddAmplifierViewHostStandalone()
        {
            CurrentWorkspace.AddViewHostStandalone(false);
        }

        /// <summary>
        /// Priority input and standby GPIs are created through the offline object finder rather
        /// than through the workspace.
        /// </summary>
        public void AddPriorityInputGpi()
        {
            IoC.Get<IOfflineObjectFinder>().AddPriorityInputGpi();
        }

        public void AddSceneSelector()
        {
            CurrentWorkspace.AddSceneSelector();
        }

        public void AddSourceSelector()
        {
            CurrentWorkspace.AddSourceSelector();
        }

        public void AddSpeakerImage()
        {
            CurrentWorkspace.AddImage(true);
        }

        public void AddSpeakerNote()
        {
            CurrentWorkspace.AddNote(true);
        }

        public void AddSpeakerViewHostStandalone()
        {
            CurrentWorkspace.AddViewHostStandalone(true);
        }

        public void AddStandbyGpi()
        {
            IoC.Get<IOfflineObjectFinder>().AddStandbyGpi();
        }

        /// <summary>
        /// Traced cases: a physical entity returns true at once. A connection path, or a
        /// non-graphic item, falls to the inner check and returns false unless it is a touch panel
        /// or a standalone view host. Any other graphic component returns true.
        /// </summary>
        public override bool CanDragItems(object itemToDrag)
        {
            //Only physical entities, graphic components (except connection paths), touch panels and viewHostStandalone can be dragged on this workspace
            if (!(itemToDrag is IPhysicalEntity))
            {
                var itemToDragAsIGraphicComponentEntity = itemToDrag as IGraphicComponentEntity;
                if (itemToDragAsIGraphicComponentEntity == null ||
                    itemToDragAsIGraphicComponentEntity is IConnectionPathEntity)
                {
                    if (!(itemToDrag is ITouchPanelEntity) &&
                        !(itemToDrag is IViewHostStandaloneEntity))
                        return false;
                }
            }

            return true;
        }

        public override bool CanMove(DesignerBoxItem item)
        {
            // Moving is refused for every item while the shell locks user interaction.
            return !IoC.Get<IShell>().LockUserInteraction;
        }

        public void UnlinkGpi()
        {
            // Both lists are snapshotted with ToList before ClearSelectedItems. The lazy OfType
            // sequences would otherwise be read after the selection is cleared.
            var gpis = SelectedItems.OfType<IGpi>().ToList();
            var speakers = SelectedItems.OfType<IPhysicalEntity>().ToList();
            ClearSelectedItems();
            // The result of each TryAssign(null) call is ignored.
            foreach (var gpi in gpis)
                gpi.TryAssign(null);

            // Selected speakers lose their AssignedGpi even when their GPI was not itself
            // selected.
            foreach (var physicalEntity in speakers)
            {
                physicalEntity.AssignedGpi = null;
            }
        }
        #endregion Public Methods
    }
}
