using System;
using System.Linq;
using System.Windows;
using Armonia.UI.Shell;
using Armonia.Workspace.Enums;
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace Armonia.Workspace.States
{
	/// <summary>
	/// <see cref="T:Armonia.Workspace.ViewModels.Workspace" />'s state used when user wants to manually select elements from <see cref="P:Armonia.Workspace.States.SelectModeSelection.BackPane" />.
	/// </summary>
	public class SelectModeSelection : BaseWorkspaceState
	{
		/// <summary>
		/// Gets or sets the type of element we want to select.
		/// </summary>
		public Type TypeToSelect
		{
			// Read by CanUnassign, so set this before anything asks whether a unit can be
			// unassigned.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the back <see cref="T:Armonia.UI.Shell.IShellPane" /> from where we will select elements.
		/// </summary>
		public IShellPane BackPane
		{
			// The pane that selection draws from; nothing in this class checks it for null.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the previous state.
		/// </summary>
		public BaseWorkspaceState OldState
		{
			// Kept so the caller can return to the earlier state after the manual selection ends.
			get;
			set;
		}

		/// <summary>
		/// Only if <see cref="P:Armonia.Workspace.States.SelectModeSelection.TypeToSelect" /> is <see cref="T:DalroVio.Audio.Windows.Speakers.ISpeakerCluster" />, gets or sets the section title to filter the results only in that section.
		/// </summary>
		public string SectionTitle
		{
			// Only meaningful when selecting speaker clusters; nothing here filters by it or
			// checks it for null or empty.
			get;
			set;
		}

		/// <summary>
		/// Only if <see cref="P:Armonia.Workspace.States.SelectModeSelection.TypeToSelect" /> is <see cref="T:DalroVio.Audio.Windows.Speakers.ISpeakerCluster" />, gets or sets the item name to filter the results only in that section.
		/// </summary>
		public string ItemName
		{
			// Used together with SectionTitle as a filter for speaker clusters; for other types it
			// is not read here.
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
		public override string Name => LocalizationManager.GetResource<string>(TextKeysWorkspace.Design_AddAssign);

		/// <summary>
		/// <see langword="true" /> if it is possible to select the <see cref="T:Armonia.Workspace.ViewModels.Workspace" />' <see cref="T:Armonia.Workspace.Components.WsGraphicComponent" />s while this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> is active, <see langword="false" /> otherwise.
		/// </summary>
		public override bool CanSelectWsGraphicComponents => true;

		/// <summary>
		/// Initializes a new instance of this <see cref="T:Armonia.Workspace.States.SelectModeSelection" /> class.
		/// </summary>
		/// <param name="currentWorkspace">The current <see cref="T:Armonia.Workspace.ViewModels.Workspace" />.</param>
		public SelectModeSelection(Armonia.Workspace.ViewModels.Workspace currentWorkspace)
			: base(currentWorkspace)
		{
		}

		/// <summary>
		/// Gets the supported <see cref="T:Armonia.Workspace.Enums.WorkspaceViewMode" />.
		/// </summary>
		public override WorkspaceViewMode SupportedViewMode => WorkspaceViewMode.Speakers;

		/// <summary>
		/// Gets the automatic <see cref="P:Armonia.Workspace.States.BaseWorkspaceState.SelectedViewMode" />.
		/// </summary>
		/// <returns>The automatic <see cref="P:Armonia.Workspace.States.BaseWorkspaceState.SelectedViewMode" />.</returns>
		protected override WorkspaceViewMode GetAutomaticViewMode()
		{
			// The automatic mode matches SupportedViewMode, so the layout picked automatically is
			// the declared one.
			return WorkspaceViewMode.Speakers;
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
			// Right mouse down is off so context actions cannot break into a manual selection.
			return false;
		}

		/// <summary>
		/// Initializes the <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />.
		/// </summary>
		/// <returns>The initialized <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />.</returns>
		protected override BaseRubberBand InitializeRubberBand()
		{
			// The Selection rubber band carries out the manual pick from BackPane; it stays locked
			// for as long as this state is active.
			return new Selection(this);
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
			// Dragging is off so that a click picks an element and cannot move one.
			return false;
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
			// Detail windows stay closed here so that a double click cannot open one during
			// selection.
			return false;
		}

		/// <summary>
		/// Gets a value that determines whether can be viewed an engineering unit (either uncommitted or shown in an <see cref="T:Armonia.Workspace.Components.WsRoiComponent" />) as not used and therefore returned to the unused <see cref="T:DalroVio.Entities.Grouping.IGroup" />.
		/// </summary>
		/// <returns><see langword="true" /> if the unit can be unassigned, <see langword="false" /> otherwise.</returns>
		public override bool CanUnassign()
		{
			// Unassigning is allowed for every type except ISpeaker, and also when TypeToSelect is
			// null, because null is not equal to typeof(ISpeaker).
			return TypeToSelect != typeof(ISpeaker);
		}
	}
}
