/*
 * Workspace state for the auto-setup configuration step. It reports a localized name, keeps the
 * rubber band locked, and supplies an AutoSetup rubber band bound to this state.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Config
{
    public sealed class ConfigAutoSetup : BaseWorkspaceState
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
                // The name is looked up through LocalizationManager on every read and is not
                // cached here.
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Config_AutoSetup);
            }
        }

        public ConfigAutoSetup(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        /// <summary>
        /// Passing this ties the new AutoSetup rubber band to this state instance.
        /// </summary>
        protected override BaseRubberBand InitializeRubberBand()
        {
            return new AutoSetup(this);
        }
    }
}
