namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System.ComponentModel.Composition;

	using DalroVio.Entities;
	using DalroVio.Audio;
	using DalroVio.Audio.Common;
	using DalroVio.Audio.Common.ViewModels;
	using DalroVio.MVVM;
	
	/// <summary>
	/// All behaviour comes from the generic processing-block base for the internal player, the
	/// Flexa's audio-player line (AudioPlayerSignalProcessingLine).
	/// </summary>
	[Export]
	public class InternalPlayerViewModel : DalroVio.Audio.Common.Windows.ViewModels.GenericProcessingBlockViewModel<AudioPlayerSignalProcessingLine>
	{
		#region Constructors
		/// <summary>
		/// InternalPlayerViewModel.
		/// </summary>
		public InternalPlayerViewModel()
		{
		}
		#endregion
	}
}
