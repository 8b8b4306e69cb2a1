/*
 * Exported view model with no behaviour of its own; everything comes from EntityViewModelBase and
 * its assigned entity.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System.ComponentModel.Composition;


	[Export]
	public class OverviewControlBoardViewModel : EntityViewModelBase
	{
		#region Constructors
		/// <summary>
		/// OverviewControlBoardViewModel.
		/// </summary>
		public OverviewControlBoardViewModel()
		{
		}
		#endregion
	}
}
