/*
 * Abstract base for the Dante and non-Dante source channel sub-panels. It stores the channel that
 * SourceChannelSettings forwards on every selection change and raises a property change for it. It
 * also limits these sub-panels to the same Design Add state as their owner.
 */
using DalroVio.Controls;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Interfaces;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Design;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.SourceChannelSettingsSub
{
    public abstract class SourceChannelSettingsBaseSub : BaseRubberBand
    {
        #region Private Members

        private SourceChannelSettings m_channelSettingRubberBand;

        private ISourceChannel m_selectedChannel;

        #endregion

        #region Public Properties

        public ISourceChannel SelectedChannel
        {
            get
            {
                return m_selectedChannel;
            }
            set
            {
                if (m_selectedChannel == value)
                {
                    return;
                }
                m_selectedChannel = value;
                NotifyOfPropertyChange(() => SelectedChannel);
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Protected, so instances come only from derived classes, which pass in the owning panel
        /// and its parent state.
        /// </summary>
        protected SourceChannelSettingsBaseSub(SourceChannelSettings channelSettings, BaseWorkspaceState parent)
            : base(parent)
        {
            m_channelSettingRubberBand = channelSettings;
        }


        #endregion

        #region BaseRubberBand overrides

        /// <summary>
        /// Matches the owner's check, so the sub-panels are supported in exactly the states where
        /// the owner is.
        /// </summary>
        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is DesignAdd;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The owner calls this only with a non-null channel. An override that skips the base call
        /// leaves SelectedChannel and its notification untouched.
        /// </summary>
        public virtual void SelectionChanged(ISourceChannel newChannel)
        {
            SelectedChannel = newChannel;
        }

        #endregion
    }
}
