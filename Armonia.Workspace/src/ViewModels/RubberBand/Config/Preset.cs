/*
 * A config-preset rubber band that decides which preset controller the panel shows. On each
 * selection change it hands the selected items that support speaker-preset loading and
 * active-speaker-preset loading to their own controllers. It then exposes whichever controller has
 * a selection as ActiveController. When both kinds are selected together, it exposes none and sets
 * IsGlobalMismatch.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub;
using DalroVio.Audio.Entities.Interfaces;
using System.Collections.Specialized;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Config
{
    public class Preset : BaseRubberBand
    {
        #region Fields
        private readonly SpeakerPresetController m_speakerPresetController;
        private readonly ActiveSpeakerPresetController m_activeSpeakerPresetController;
        private object m_activeController;
        private bool m_isGlobalMismatch;
        #endregion Fields

        #region Properties
        public object ActiveController
        {
            get => m_activeController;
            private set
            {
                if (m_activeController == value)
                {
                    return;
                }

                m_activeController = value;
                NotifyOfPropertyChange();
            }
        }
        public bool IsGlobalMismatch
        {
            get => m_isGlobalMismatch;
            private set
            {
                if (m_isGlobalMismatch == value)
                {
                    return;
                }

                m_isGlobalMismatch = value;
                NotifyOfPropertyChange();
            }
        }
        #endregion Properties

        #region Constructors
        public Preset(BaseWorkspaceState parent) : base(parent)
        {
            // Both controllers are created once with this panel as owner and are reused for every
            // selection change.
            m_speakerPresetController = new SpeakerPresetController(this);
            m_activeSpeakerPresetController = new ActiveSpeakerPresetController(this);
        }
        #endregion Constructors

        #region Protected Methods
        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.WorkspaceState_SelectedItemsChanged(sender, e);
            m_speakerPresetController.SetSelectedItems(Parent.SelectedItems.OfType<ISupportSpeakerPresetLoad>());
            m_activeSpeakerPresetController.SetSelectedItems(Parent.SelectedItems.OfType<ISupportActiveSpeakerPresetLoad>());

            // A mix of both kinds cannot be handled by one controller, so no controller is shown
            // and the mismatch flag is set.
            if(m_speakerPresetController.IsSelectedItem && m_activeSpeakerPresetController.IsSelectedItem)
            {
                ActiveController = null;
                IsGlobalMismatch = true;
            }
            else if (m_speakerPresetController.IsSelectedItem)
            {
                ActiveController = m_speakerPresetController;
                IsGlobalMismatch = false;
            }
            else if (m_activeSpeakerPresetController.IsSelectedItem)
            {
                ActiveController = m_activeSpeakerPresetController;
                IsGlobalMismatch = false;
            }
            else
            {
                // With neither kind selected, IsGlobalMismatch is not assigned here, so it keeps
                // its previous value until a selection of only one kind resets it.
                ActiveController = null;
            }
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            // This panel is offered only in the ConfigPreset state.
            return state is ConfigPreset;
        }
        #endregion Protected Methods
    }
}
