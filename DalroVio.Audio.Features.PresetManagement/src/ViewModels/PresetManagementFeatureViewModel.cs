/*
 * Feature view model for preset management. All its behaviour comes from BaseFeatureViewModel.
 */
namespace DalroVio.Audio.Features.PresetManagement.ViewModels
{
	using DalroVio.Audio.Windows.ViewModels;

	public class PresetManagementFeatureViewModel
		: BaseFeatureViewModel
	{
		#region Constructors

		/// <summary>
		/// The feature entity goes straight to the base constructor.
		/// </summary>
		public PresetManagementFeatureViewModel(DalroVio.Audio.Entities.Features.Feature feature)
			: base(feature)
		{
		}

		#endregion
	}
}
