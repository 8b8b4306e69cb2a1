/*
 * Exported placeholder view model with only an empty constructor; all behaviour comes from
 * EntityViewModelBase.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System.ComponentModel.Composition;


	[Export]
	public class UnderConstructionViewModel : EntityViewModelBase
	{
		#region Constructors
		/// <summary>
		/// UnderConstructionViewModel.
		/// </summary>
		public UnderConstructionViewModel()
		{
		}
		#endregion
	}
}
