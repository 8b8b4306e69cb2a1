/*
 * Adds the output meters, pilot-tone detection meter and parent source of a source
 * signal-processing line to the generic line view model; each getter casts Model to
 * SourceSignalProcessingLine and resolves the child view model on every read.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System.ComponentModel.Composition;

	using DalroVio.Entities;
	using DalroVio.Audio.Common.ViewModels;
	using DalroVio.Audio.Common;
	using DalroVio.MVVM;

	[Export]
	public class SourceProcessingLineViewModel : DalroVio.Audio.Common.ViewModels.SignalProcessingLineViewModel
	{
		public MeterViewModel VMeterPeak
		{
			// The cast throws InvalidCastException if the assigned model is another kind of
			// processing line.
			get { return ViewModelManager.GetViewModel<MeterViewModel>(((SourceSignalProcessingLine)Model).Output.VPeak); }
		}

		public MeterViewModel VMeterRms
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(((SourceSignalProcessingLine)Model).Output.VRms); }
		}

		public MeterViewModel PilotToneDetect
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(((SourceSignalProcessingLine)Model).PilotToneDetectActual); }
		}

		/// <summary>
		/// Plain settable text, not read from the model.
		/// </summary>
		public string Description { get; set; }
		
		public SourceViewModel Source
		{
			get { return ViewModelManager.GetViewModel<SourceViewModel>(((SourceSignalProcessingLine)Model).Parent); }
		}

		#region Constructors
		/// <summary>
		/// SourceProcessingLineViewModel.
		/// </summary>
		public SourceProcessingLineViewModel()
		{

		}
		#endregion

	}
}
