using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Tune
{
	/// <summary>
	/// <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> used to put the <see cref="T:DalroVio.Audio.Entities.Wrappers.ShadingComponentWrapper" /> of one or more selected <see cref="T:DalroVio.Entities.Grouping.IGroup" />s in ChStrip mode, to show its <see cref="P:DalroVio.Audio.Entities.Wrappers.ShadingComponentWrapper.ShadingDriver" />.
	/// </summary>
	public sealed class TuneShading : BaseWorkspaceState
	{
		/// <summary>
		/// Gets the name of this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" />.
		/// </summary>
		public override string Name => LocalizationManager.GetResource<string>(TextKeysWorkspace.Tune_Shading);

		/// <summary>
		/// Initializes a new instance of this <see cref="T:Armonia.Workspace.States.Tune.TuneShading" /> class.
		/// </summary>
		/// <param name="currentWorkspace">The current <see cref="T:Armonia.Workspace.ViewModels.Workspace" />.</param>
		public TuneShading(Armonia.Workspace.ViewModels.Workspace currentWorkspace)
			: base(currentWorkspace)
		{
		}

		/// <summary>
		/// Initializes the <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />.
		/// </summary>
		/// <returns>
		/// The initialized <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />.
		/// </returns>
		protected override BaseRubberBand InitializeRubberBand()
		{
			// The Shading rubber band handles shading tuning. Lock, right-click and details
			// behaviour come from the base state.
			return new Armonia.Workspace.ViewModels.RubberBand.Tune.Shading(this);
		}
	}
}
