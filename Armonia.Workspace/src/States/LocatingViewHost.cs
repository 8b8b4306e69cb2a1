using Armonia.Workspace.Enums;
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace Armonia.Workspace.States
{
	/// <summary>
	/// <see cref="T:Armonia.Workspace.ViewModels.Workspace" />'s state used while locating a <see cref="T:DalroVio.Audio.Common.InstallSys.IViewsHost" /> view.
	/// </summary>
	public class LocatingViewHost : BaseWorkspaceState
	{
		/// <summary>
		/// Gets or sets which <see cref="T:DalroVio.Audio.Common.InstallSys.IViewsHost" /> we are locating.
		/// </summary>
		public IViewsHost ViewsHost
		{
			// Stores whichever views host the caller assigns; this state only holds the reference
			// and does not check it for null.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> to which we want to go back when we get out of the current one.
		/// </summary>
		public BaseWorkspaceState PreviousWorkspaceState
		{
			// Kept so the caller can restore the earlier state when locating ends; nothing in this
			// class reads it, so leaving it null is not caught here.
			get;
			set;
		}

		/// <summary>
		/// <see langword="true" /> to lock the <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />, <see langword="false" /> otherwise.
		/// </summary>
		public override bool LockRubberBand => true;

		/// <summary>
		/// Gets the name of this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" />.
		/// </summary>
		public override string Name => LocalizationManager.GetResource<string>(TextKeysWorkspace.Design_LocatingViewHost);

		/// <summary>
		/// <see langword="true" /> if it is possible to select the <see cref="T:Armonia.Workspace.ViewModels.Workspace" />' <see cref="T:Armonia.Workspace.Components.WsGraphicComponent" />s while this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> is active, <see langword="false" /> otherwise.
		/// </summary>
		public override bool CanSelectWsGraphicComponents => false;

		/// <summary>
		/// Initializes a new instance of this <see cref="T:Armonia.Workspace.States.LocatingViewHost" /> class.
		/// </summary>
		/// <param name="currentWorkspace">The current <see cref="T:Armonia.Workspace.ViewModels.Workspace" />.</param>
		public LocatingViewHost(Armonia.Workspace.ViewModels.Workspace currentWorkspace)
			: base(currentWorkspace)
		{
		}

		/// <summary>
		/// Gets the supported <see cref="T:Armonia.Workspace.Enums.WorkspaceViewMode" />.
		/// </summary>
		public override WorkspaceViewMode SupportedViewMode => WorkspaceViewMode.DualView;

		/// <summary>
		/// Gets the automatic <see cref="P:Armonia.Workspace.States.BaseWorkspaceState.SelectedViewMode" />.
		/// </summary>
		/// <returns>The automatic <see cref="P:Armonia.Workspace.States.BaseWorkspaceState.SelectedViewMode" />.</returns>
		protected override WorkspaceViewMode GetAutomaticViewMode()
		{
			// Matches SupportedViewMode, so the automatic choice never asks for a layout this
			// state does not support.
			return WorkspaceViewMode.DualView;
		}

		/// <summary>
		/// <see langword="true" /> to use <see cref="P:Armonia.Workspace.States.BaseWorkspaceState.SelectedViewMode" />.<see langword="automatic" />, <see langword="false" /> otherwise.
		/// </summary>
		public override bool UseAutomaticViewMode => true;

		/// <summary>
		/// While this state is active, determines whether right mouse down is enabled.
		/// </summary>
		/// <returns>
		/// <see langword="true" /> if a right mouse down should be enabled, <see langword="false" /> otherwise.
		/// </returns>
		public override bool IsRightMouseDownEnabled()
		{
			// Right mouse down is off so no context action can start while a view host is being
			// placed.
			return false;
		}

		/// <summary>
		/// Initializes the <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />.
		/// </summary>
		/// <returns>The initialized <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />.</returns>
		protected override BaseRubberBand InitializeRubberBand()
		{
			// The dedicated rubber band handles placement; since LockRubberBand is true, it cannot
			// be swapped out while this state is active.
			return new LocatingViewHostRubberBand(this);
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
			// No speaker, amplifier or preset may be dragged while locating, so the placement
			// stays the only pointer action.
			return false;
		}

		/// <summary>
		/// Gets a value that determines whether the <see cref="T:Armonia.Workspace.Components.WsToggleButtonBar" /> should be visible.
		/// </summary>
		public override bool ShowTopButtonBars => false;

		/// <summary>
		/// Returns a value indicating whether the passed entity can be selected in order to show its details in a new window.
		/// </summary>
		/// <param name="entity">Given entity.</param>
		/// <returns><see langword="true" /> if the given entity can be shown, <see langword="false" /> otherwise.</returns>
		public override bool CanShowDetails(IEntity entity)
		{
			// Detail windows stay closed for every entity, including null, so a double click
			// cannot interrupt locating.
			return false;
		}

		/// <summary>
		/// Gets a value that determines whether can be viewed an engineering unit (either uncommitted or shown in an <see cref="T:Armonia.Workspace.Components.WsRoiComponent" />) as not used and therefore returned to the unused <see cref="T:DalroVio.Entities.Grouping.IGroup" />.
		/// </summary>
		/// <returns><see langword="true" /> if the unit can be unassigned, <see langword="false" /> otherwise.</returns>
		public override bool CanUnassign()
		{
			// Units cannot be returned to the unused group from this state.
			return false;
		}
	}
}
