/*
 * Workspace state for the routing configuration step. It keeps the rubber band locked, reports a
 * localized name, and creates a Routing rubber band bound to this state. It also holds a bindable
 * CurrentViewMode of type SourceChannelsTypeEnum that raises change notification.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Entities.Enums;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Config
{
    public class ConfigRouting : BaseWorkspaceState
    {
        /// <summary>
        /// Starts at the enum's default value until CurrentViewMode is first set.
        /// </summary>
        private SourceChannelsTypeEnum m_currentViewMode;

        public SourceChannelsTypeEnum CurrentViewMode
        {
            get
            {
                return m_currentViewMode;
            }
            set
            {
                // Setting the same enum value returns early, so listeners see no PropertyChanged
                // for a value that did not change.
                if (m_currentViewMode == value)
                {
                    return;
                }
                m_currentViewMode = value;
                OnPropertyChanged("CurrentViewMode");
            }
        }

        public override bool LockRubberBand
        {
            get
            {
                return true;
            }
        }

        public override string Name
        {
            get
            {
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Config_Routing);
            }
        }

        public ConfigRouting(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        protected override BaseRubberBand InitializeRubberBand()
        {
            return new Routing(this);
        }
    }
}
