using Armonia.Workspace.Localization;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Config
{
    /// <summary>
    /// Configuration mode for the devices' network addresses and port protocols; the entity
    /// templates read it through EntityContext.ConfigIPWorkspaceState while it is the workspace's
    /// mode, and the rubber band stays where it is.
    /// </summary>
    /// <remarks>
    /// The IP rubber band's view (Views/RubberBand/Config/IP.xaml) has no view model in the sources;
    /// until one is written the state shows the base's empty band.
    /// </remarks>
    public sealed class ConfigIP : BaseWorkspaceState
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
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Config_IP);
            }
        }

        public ConfigIP(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }
    }
}
