/*
 * Lists the device's power modules as items, one per module, once a model is assigned.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System.ComponentModel.Composition;
	using DalroVio.Audio.Common.ViewModels;

	[Export]
	public class OverviewModulesViewModel : EntityViewModelBase
	{
		#region Constructors
		/// <summary>
		/// OverviewModulesViewModel.
		/// </summary>
		public OverviewModulesViewModel()
		{
		}
		#endregion

		#region InternalMethods
		#endregion

		#region OverridedMethods
		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			// Follows Model.Modules order; the label uses GlobalIndexForUser, so a module whose
			// value is 3 appears as "Module 3".
			foreach (var item in this.Model.Modules)
			{
				this.Items.Add(new BaseViewModel.Item<ModuleViewModel>()
					{
						Description = "Module " + item.GlobalIndexForUser,
						Model = item
					}
				);
			}
		}
		#endregion
	}
}
