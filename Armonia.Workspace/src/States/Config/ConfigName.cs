/*
 * Workspace state for editing a configuration name. Its title comes from localized resources, it
 * drives a Name rubber band bound to this state, and it refuses right-mouse-down handling.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Controls;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Windows.Globalization;

namespace Armonia.Workspace.States.Config
{
	public sealed class ConfigName : BaseWorkspaceState
	{
		#region Properties

		public override string Name
		{
			get { return LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.Config_Name); }
		}

		#endregion

		#region Constructors

		public ConfigName(ViewModels.Workspace currentWorkspace)
			: base(currentWorkspace)
		{
		}

		#endregion

		#region Methods

		protected override BaseRubberBand InitializeRubberBand()
		{
			// The rubber band gets this state, so its edits go to the workspace that this state
			// was built with.
			return new Name(this);
		}

		public override bool IsRightMouseDownEnabled()
		{
			// Always false, so right-button presses start no action while this state is active.
			return false;
		}
		#endregion
	}
}
