#region Using Directives

using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Components;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels.Components
{
	/// <summary>
	/// The state of a way (visible, off...) as the way screens show it: IsVisible follows the
	/// way's WayStateComponent (the base forwards the model's change events under the same names).
	/// </summary>
	public class WayStateComponentViewModel : StandardComponentViewModel<WayStateComponent>
	{
		#region Public Properties

		public bool IsVisible
		{
			get { return Model.IsVisible; }
		}

		#endregion Public Properties
	}
}
