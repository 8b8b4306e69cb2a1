using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Audio.Common.Components;

namespace DalroVio.Audio.Models.Flexa
{
	/// <summary>
	/// The construction of the output line: the processing blocks the line's InnerInitialize links
	/// to its meters are created here, before the line is initialized, so the base initialization
	/// builds them first. Each block is named after the property that holds it.
	/// </summary>
	public partial class OutputProcessingLine
	{
		public OutputProcessingLine(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
			: base(blockId, components, parent, 1, 1)
		{
			Name = new StringComponent(this, GetStateDetails<string>(StateDetailsEnum.Name), SetLineName, null, LINENAME_NAME);
			AddComponent(Name);

			Gain = AddLineBlock(new GainProcessingBlock(nameof(Gain), this));
			Delay = AddLineBlock(new FlexaOutputDelayProcessingBlock(nameof(Delay), this));
			Polarity = AddLineBlock(new PolarityProcessingBlock(nameof(Polarity), this));
			Mute = AddLineBlock(new OutputMuteProcessingBlock(nameof(Mute), this));
			// The output equalizer of the channel ("eq" under the way in the device paths).
			AddLineBlock(new OutputEQ("eq", this, Gain.Gain, Delay.Delay, Delay.Enable, Polarity.Polarity, EqConstants.MAX_OUT_EQ_FILTERS));
			DampingControl = AddLineBlock(new DampingControlBlock(nameof(DampingControl), this));
			PowerLimiter = AddLineBlock(new FlexaPowerLimiter(nameof(PowerLimiter), this));
			CurrentLimiter = AddLineBlock(new FlexaCurrentLimiter(nameof(CurrentLimiter), this));
			CurrentClamp = AddLineBlock(new CurrentLimiterProcessingBlock(nameof(CurrentClamp), this));
			ClipLimiter = AddLineBlock(new FlexaClipLimiter(nameof(ClipLimiter), this));
			RMSLimiter = AddLineBlock(new FlexaRmsLimiter("voltagelimiter", this));
			PeakLimiter = AddLineBlock(new FlexaPeakLimiter(nameof(PeakLimiter), this));
			ConstrainedPredictiveLimiter = AddLineBlock(new FlexaConstrainedPredictiveLimiter(nameof(ConstrainedPredictiveLimiter), this));
			PilotToneGenerator = AddLineBlock(new PilotToneGeneratorBlock(nameof(PilotToneGenerator), this));
			PilotTone = AddLineBlock(new PilotToneBlock(nameof(PilotTone), this));
			LoadMonitor = AddLineBlock(new PilotToneBlock(nameof(LoadMonitor), this));
			LoadDetect = AddLineBlock(new SimplePilotToneBlock(nameof(LoadDetect), this));
			LiveImpedance = AddLineBlock(new LiveImpedanceBlock(nameof(LiveImpedance), this));

			IsDampingUnstable = new DalroVio.Entities.Components.Base.RemoteComponent<bool>(this, new DalroVio.Entities.Components.Base.StateDetails<bool>(false), nameof(IsDampingUnstable));
			AddComponent(IsDampingUnstable);
			SignalPresence = new DalroVio.Entities.Components.Base.RemoteComponent<bool>(this, GetStateDetails<bool>(StateDetailsEnum.SignalPresence), nameof(SignalPresence));
			AddComponent(SignalPresence);
		}

		private T AddLineBlock<T>(T block) where T : IBlock
		{
			AddBlock(block);
			return block;
		}
	}
}
