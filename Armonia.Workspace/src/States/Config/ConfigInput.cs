using Armonia.Workspace.Localization;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Config
{
    /// <summary>
    /// Configuration mode for the amplifiers' inputs: the input band (ViewModels/RubberBand/Config/Input.cs) and its
    /// amplifier settings panel accept only this state.
    /// </summary>
    public sealed class ConfigInput : BaseWorkspaceState
    {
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
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Config_Input);
            }
        }

        public ConfigInput(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        protected override Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand InitializeRubberBand()
        {
            return new Armonia.Workspace.ViewModels.RubberBand.Config.Input(this);
        }
    }
}
