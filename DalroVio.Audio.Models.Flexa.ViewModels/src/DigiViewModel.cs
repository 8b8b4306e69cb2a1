#region Using Directives

using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Blocks;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	/// <summary>
	/// The digital board (DSP) of a Flexa, as the device screen holds it (FlexaViewModel.DigiBoard).
	/// </summary>
	public class DigiViewModel : GenericProcessingBlockViewModel<Digi>
	{
	}
}
