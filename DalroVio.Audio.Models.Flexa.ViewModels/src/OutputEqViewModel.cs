/*
 * Presents an output way's processing. Each meter and bridge property casts the model to Way and
 * resolves its view model on every read. The equalizer is looked up once when the model is
 * assigned, paired with the way's mute control, and disposed with this view model.
 */
#region Using Directives

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Entities;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.MVVM;

using System.ComponentModel.Composition;
using System.Linq;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	[Export]
	public class OutputEqViewModel : GenericProcessingBlockViewModel<SignalProcessingLine>
	{
		#region Public Properties

		public MeterViewModel VMeterPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(((Way) Model).Output.VPeak); }
		}

		public MeterViewModel VMeterRms
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(((Way) Model).Output.VRms); }
		}

		public MeterViewModel IMeterPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(((Way) Model).Output.IPeak); }
		}

		public EnableViewModel IsBridgeEnabled
		{
			get { return ViewModelManager.GetViewModel<EnableViewModel>(((Way) Model).IsBridgeEnabled); }
		}

		public EqualizerViewModel Equalizer { get; private set; }

		public GainReductionMeterViewModel TotalGainReduction
		{
			get { return ViewModelManager.GetViewModel<GainReductionMeterViewModel>(((Way)Model).TotalGainReduction); }
		}

		#endregion Public Properties

		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			Equalizer = GetEqualizer();
		}

		protected override void DisposeComponents()
		{
			// The equalizer is disposed before the base components, and its reference is dropped
			// only later, in DisposeReferences.
			Equalizer?.Dispose();

			base.DisposeComponents();
		}

		protected override void DisposeReferences()
		{
			Equalizer = null;

			base.DisposeReferences();
		}

		private EqualizerViewModel GetEqualizer()
		{ 
			// Blocks are matched by the fixed ids "eq" and "mute"; when no "eq" block exists, no
			// mute is looked up and Equalizer stays null.
			var result = ViewModelManager.GetViewModel<EqualizerViewModel>(((Way)Model)?.Blocks.FirstOrDefault(x => x.Id == "eq"));

			if (result != null)
			{
				var muteBlock = (MuteProcessingBlock)(((Way) Model)?.Blocks.FirstOrDefault(x => x.Id == "mute"));
				result.Mute = ViewModelManager.GetViewModel<MuteViewModel>(muteBlock?.Mute);
			}

			return result;
		}
	}
}
