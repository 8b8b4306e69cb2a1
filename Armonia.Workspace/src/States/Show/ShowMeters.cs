/*
 * A workspace state tied to the given workspace; it supplies a localized display name and turns
 * off right mouse presses.
 */
using Armonia.Workspace.Localization;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Show
{
    public sealed class ShowMeters : BaseWorkspaceState
    {
        #region  Properties 

        public override string Name
        {
            // The name is read from the Show_HeadRoom text key each time the property is accessed.
            get { return LocalizationManager.GetResource<string>(TextKeysWorkspace.Show_HeadRoom); }
        }

        #endregion
        #region Constructors

        public ShowMeters(ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        #endregion

	    public override bool IsRightMouseDownEnabled()
	    {
		    return false;
	    }
    }
}
