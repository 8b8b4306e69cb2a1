/*
 * Builds the device overview from three child pages: power supply, control board and power
 * modules. When a model is assigned it fills Items with one entry per page, and the matching
 * properties resolve the same view models through ViewModelManager.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System.ComponentModel.Composition;
	using DalroVio.MVVM;
using DalroVio.Audio.Common.ViewModels;


	[Export]
	public class OverviewDetailsViewModel : EntityViewModelBase
	{
        public PowerSupplyViewModel PowerSupply
        {
            get { return ViewModelManager.GetViewModel<PowerSupplyViewModel>(this.Model.PowerSupply); }
        }

		/// <summary>
		/// The control board and modules pages are keyed on this same device entity, unlike the
		/// power supply, which uses its own sub-entity.
		/// </summary>
		public OverviewControlBoardViewModel ControlBoard
		{
			get { return ViewModelManager.GetViewModel<OverviewControlBoardViewModel>(this.Model); }
		}

        public OverviewModulesViewModel Modules
        {
            get { return ViewModelManager.GetViewModel<OverviewModulesViewModel>(this.Model); }
        }


		#region Constructors
		/// <summary>
		/// OverviewDetailsViewModel.
		/// </summary>
		public OverviewDetailsViewModel()
		{
		}
		#endregion

		#region InternalMethods
		#endregion

		#region OverridedMethods
		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();
			// Runs after the base has handled the assignment, so this.Model is set; entries appear
			// in the order they are added.
			Items.Add(new BaseViewModel.Item<PowerSupplyViewModel>() { Description = "PSU", Model = this.Model.PowerSupply });
			Items.Add(new BaseViewModel.Item<OverviewControlBoardViewModel>() { Description = "Control Board", Model = this.Model });
			Items.Add(new BaseViewModel.Item<OverviewModulesViewModel>() { Description = "Power Modules", Model = this.Model });
		}
		#endregion
	}
}
