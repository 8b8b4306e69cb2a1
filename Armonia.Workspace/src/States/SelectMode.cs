using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace Armonia.Workspace.States
{
	/// <summary>
	/// <see cref="T:Armonia.Workspace.ViewModels.Workspace" />'s state when no specific action is being done but <see cref="P:Armonia.Workspace.ViewModels.Workspace.ToggledButton" /> is not being moved and no <see cref="P:Armonia.Workspace.ViewModels.Workspace.ItemSelected" /> is being dropped.
	/// </summary>
	public class SelectMode : BaseWorkspaceState
	{
		/// <summary>
		/// Gets the name of this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" />.
		/// </summary>
		public override string Name => LocalizationManager.GetResource<string>(TextKeysWorkspace.Design_AddAssign);

		/// <summary>
		/// <see langword="true" /> if it is possible to select the <see cref="T:Armonia.Workspace.ViewModels.Workspace" />' <see cref="T:Armonia.Workspace.Components.WsGraphicComponent" />s while this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> is active, <see langword="false" /> otherwise.
		/// </summary>
		public override bool CanSelectWsGraphicComponents => true;

		/// <summary>
		/// Initializes a new instance of this <see cref="T:Armonia.Workspace.States.SelectMode" />.
		/// </summary>
		/// <param name="currentWorkspace">The current <see cref="T:Armonia.Workspace.ViewModels.Workspace" />.</param>
		public SelectMode(Armonia.Workspace.ViewModels.Workspace currentWorkspace)
			: base(currentWorkspace)
		{
		}

		/// <summary>
		/// While this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> is active, determines whether the speaker, amplifier or preset can be draggable by the user.
		/// </summary>
		/// <param name="itemToDrag">The speaker, amplifier or preset.</param>
		/// <returns>
		/// <see langword="true" /> if the speaker, amplifier or preset can be draggable, <see langword="false" /> otherwise.
		/// </returns>
		public override bool CanDragItems(object itemToDrag)
		{
			// Every item can be dragged, whatever is passed, null included; this is the general
			// add and assign mode.
			return true;
		}

		/// <summary>
		/// Gets a value that determines whether the <see cref="T:Armonia.Workspace.Components.WsToggleButtonBar" /> should be visible.
		/// </summary>
		public override bool ShowTopButtonBars => true;

		/// <summary>
		/// Returns a value indicating whether the passed entity can be selected in order to show its details in a new window.
		/// </summary>
		/// <param name="entity">Given entity.</param>
		/// <returns><see langword="true" /> if the given entity can be shown, <see langword="false" /> otherwise.</returns>
		public override bool CanShowDetails(IEntity entity)
		{
			// Any entity may open its details window here, and the method does not look at the
			// argument.
			return true;
		}
	}
}
