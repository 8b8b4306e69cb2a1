/*
 * Workspace state for the preset configuration step. It reports a localized name and hands the
 * base class a Preset rubber band bound to this state.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Config
{
    public sealed class ConfigPreset : BaseWorkspaceState
    {
        public override string Name
        {
            get
            {
                // The name is looked up on every read and is not stored in the state.
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Config_Preset);
            }
        }

        public ConfigPreset(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        protected override BaseRubberBand InitializeRubberBand()
        {
            return new Preset(this);
        }
    }
}
