/*
 * Workspace state for the mains configuration step. It reports a localized name, declares
 * Amplifiers as its supported view mode with automatic view mode switched on, and supplies a Mains
 * rubber band bound to this state.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Config
{
    public sealed class ConfigMains : BaseWorkspaceState
    {
        public override string Name
        {
            get
            {
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Config_Mains);
            }
        }

        public override Armonia.Workspace.Enums.WorkspaceViewMode SupportedViewMode
        {
            get
            {
                // Fixed to Amplifiers, so this state declares no other view mode as supported.
                return Armonia.Workspace.Enums.WorkspaceViewMode.Amplifiers;
            }
        }

        public override bool UseAutomaticViewMode
        {
            get
            {
                // Opts this state into automatic view mode; the base property and
                // SupportedViewMode carry the mode that applies.
                return true;
            }
        }

        public ConfigMains(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        protected override BaseRubberBand InitializeRubberBand()
        {
            return new Mains(this);
        }
    }
}
