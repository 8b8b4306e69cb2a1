/*
 * A workspace state tied to the given workspace; it supplies a localized name, builds a Mute
 * rubber band from itself, and turns off right mouse presses.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Tune;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Show
{
    public sealed class ShowMute : BaseWorkspaceState
    {
        #region  Properties 

        public override string Name
        {
            get { return LocalizationManager.GetResource<string>(TextKeysWorkspace.Show_Mute); }
        }

        #endregion
        #region Constructors

        public ShowMute(ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each call creates a new Mute rubber band and passes it this state.
        /// </summary>
        protected override BaseRubberBand InitializeRubberBand()
        {
            return new Mute(this);
        }
        
        /// <summary>
        /// This always returns false, so this state never allows right mouse presses.
        /// </summary>
        public override bool IsRightMouseDownEnabled()
        {
            return false;
        }
        
        #endregion
    }
}
