/*
 * Rubber band for the LocatingViewHost state. Its two actions hand control back to the current
 * workspace, either returning from that view or staying in the workspace.
 */
using Armonia.Workspace.States;

namespace Armonia.Workspace.ViewModels.RubberBand
{
    public class LocatingViewHostRubberBand : BaseRubberBand
    {
        #region Constructors

        public LocatingViewHostRubberBand(BaseWorkspaceState parent) : base(parent)
        {
        }

        #endregion Constructors

        #region Methods

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            // Any other parent makes the base constructor throw ArgumentException.
            return state is LocatingViewHost;
        }

        public void BackToProperties()
        {
            Parent.CurrentWorkspace.BackFromLocatingViewHost();
        }

        public void StayInWorkspace()
        {
            Parent.CurrentWorkspace.StayInWorkspaceForLocatingViewHost();
        }

        #endregion Methods
    }
}
