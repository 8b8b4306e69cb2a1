/*
 * Shows settings for the first source channel in the workspace selection while the Design Add
 * state is active. It hands that channel to one of two sub-panels: the Dante one when the
 * channel's root entity has a Dante source format, otherwise the non-Dante one. Both sub-panels
 * are built once in the constructor, and they are activated and deactivated together with this
 * panel. While active, every selection change re-reads the selection, picks a sub-panel, exposes
 * it through CurrentChannelSettings and forwards the channel to it.
 */
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Interfaces;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Design;
using Armonia.Workspace.ViewModels.RubberBand.Design.SourceChannelSettingsSub;

namespace Armonia.Workspace.ViewModels.RubberBand.Design
{
    public class SourceChannelSettings : BaseRubberBand
    {
        #region Private Members

        /// <summary>
        /// Null whenever the selection contains no source channel.
        /// </summary>
        private ISourceChannel m_currentSelectedChannel;

        private readonly SourceChannelSettingsSub.SourceChannelSettingsBaseSub m_sourceChannelSettingsNotDanteRubber;
        private readonly SourceChannelSettingsSub.SourceChannelSettingsBaseSub m_sourceChannelSettingsDanteRubber;

        /// <summary>
        /// Points at one of the two readonly sub-panels. It keeps its last value when the selection
        /// loses its channel, because SelectionChanged returns before reassigning it.
        /// </summary>
        private SourceChannelSettingsBaseSub m_currentChannelSettings;

        #endregion

        #region Public Properties

        public ISourceChannel CurrentSelectedChannel
        {
            get
            {
                return m_currentSelectedChannel;
            }
            set
            {
                if (m_currentSelectedChannel == value)
                {
                    return;
                }
                m_currentSelectedChannel = value;
                NotifyOfPropertyChange(() => CurrentSelectedChannel);
            }
        }

        public SourceChannelSettingsSub.SourceChannelSettingsBaseSub CurrentChannelSettings
        {
            get
            {
                return m_currentChannelSettings;
            }
            set
            {
                if (m_currentChannelSettings == value)
                {
                    return;
                }
                m_currentChannelSettings = value;
                NotifyOfPropertyChange(() => CurrentChannelSettings);
            }
        }

        #endregion

        #region Constructor

        public SourceChannelSettings(BaseWorkspaceState parent)
            : base(parent)
        {
            // Both sub-panels receive this instance and the same parent state, so switching
            // between them only reassigns a reference.
            m_sourceChannelSettingsNotDanteRubber = new SourceChannelSettingsNotDante(this, parent);
            m_sourceChannelSettingsDanteRubber = new SourceChannelSettingsDante(this, parent);
        }

        #endregion

        #region BaseRubberBand overrides

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is DesignAdd;
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            attachEvents();

            // Both are activated regardless of which one is current, so either can be shown at
            // once.
            m_sourceChannelSettingsNotDanteRubber.Activate();
            m_sourceChannelSettingsDanteRubber.Activate();
        }

        protected override void OnDeactivate(bool close)
        {
            // Sub-panels are deactivated before this panel unsubscribes and deactivates its base,
            // the reverse of the activation order.
            m_sourceChannelSettingsNotDanteRubber.Deactivate(close);
            m_sourceChannelSettingsDanteRubber.Deactivate(close);

            detachEvents();
            
            base.OnDeactivate(close);
        }

        #endregion

        #region Private Methods

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectionChanged();
        }

        private void attachEvents()
        {
            // Removing before adding keeps the handler from being attached twice if OnActivate
            // runs again without a deactivation in between.
            CurrentWorkspace.WorkspaceState.SelectedItemsChanged -= SelectedItems_CollectionChanged;
            CurrentWorkspace.WorkspaceState.SelectedItemsChanged += SelectedItems_CollectionChanged;
        }

        private void detachEvents()
        {
            CurrentWorkspace.WorkspaceState.SelectedItemsChanged -= SelectedItems_CollectionChanged;
        }

        #endregion

        #region protected Methods

        protected virtual void SelectionChanged()
        {
            // When several source channels are selected, only the first in SelectedItems order is
            // used. A selection without any yields null.
            CurrentSelectedChannel = CurrentWorkspace.WorkspaceState.SelectedItems.OfType<ISourceChannel>().FirstOrDefault();
            if (CurrentSelectedChannel == null)
            {
                return;
            }

            // For example, a channel whose root format is Dante selects the Dante sub-panel, and
            // any other format value selects the non-Dante one.
            CurrentChannelSettings = CurrentSelectedChannel.RootEntity.SourceFormat.EditableState == SourceFormat.Dante ? m_sourceChannelSettingsDanteRubber : m_sourceChannelSettingsNotDanteRubber;

            CurrentChannelSettings.SelectionChanged(CurrentSelectedChannel);
        }

        #endregion
    }
}
