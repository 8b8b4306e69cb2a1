using Armonia.Workspace.Localization;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Design
{
    /// <summary>
    /// Design mode for linking the designed entities; the toolbar offers it in the design group beside the add
    /// and match modes.
    /// </summary>
    /// <remarks>
    /// No rubber band of this mode is in the sources: the state shows the base's empty band.
    /// </remarks>
    public sealed class DesignLink : BaseWorkspaceState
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
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Design_Link);
            }
        }

        public DesignLink(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }
    }
}
