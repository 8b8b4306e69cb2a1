using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// Details of an action state (mute all, mute the selected channels): it holds whether the
	/// action is asked, not asked by default.
	/// </summary>
	public class ChangeableStateDetails : StateDetails<bool>
	{
		public ChangeableStateDetails()
			: base(false)
		{
		}
	}
}
