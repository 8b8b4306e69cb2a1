namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System.ComponentModel.Composition;

	using DalroVio.Entities;
	using DalroVio.Audio;
	using DalroVio.Audio.Common;
	using DalroVio.Audio.Common.ViewModels;
	
	/// <summary>
	/// All behaviour comes from the generic processing-block base for the pilot-tone generator
	/// block (PilotToneGeneratorBlock).
	/// </summary>
	[Export]
	public class PilotToneGeneratorViewModel : DalroVio.Audio.Common.Windows.ViewModels.GenericProcessingBlockViewModel<PilotToneGeneratorBlock>
	{
		#region Constructors
		/// <summary>
		/// PilotToneGeneratorViewModel.
		/// </summary>
		public PilotToneGeneratorViewModel()
		{
		}
		#endregion
	}
}
