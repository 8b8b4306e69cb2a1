using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common
{
	public class SoftKnee : BlockBase
	{
		// ActiveState: Armonia.Workspace's source-channel entity's name for Enable; Width: its knee width (no value given by the sources).
		public enum StateDetailsEnum { Threshold, Enable, ActiveState = Enable, Width }
		
		/// <summary>
		/// Settable properties, but the command lambdas read this.Threshold on every send, so
		/// replacing the instance changes what gets normalized.
		/// </summary>
		public Gain Threshold { get; set; }
		public Enable Enable { get; set; }

		/// <summary>
		/// True while a restricted container holds this soft knee.
		/// </summary>
		public bool Restricted => this.IsRestricted();

		public SoftKnee(string blockId, IComponentContainer parent) : base(blockId, parent)
		{
			// The threshold is sent as a normalized gain value, not in dB.
			this.Threshold = new Common.Components.Gain(this, this.GetStateDetails<double>(StateDetailsEnum.Threshold), (x =>
					InvokeCommand(new Commands.SetGain(((NumericalChangeableStateDetails)this.Threshold.StateDetails).GetNormalizedValue(x), GetBlockPath() + ".Threshold"))), IsNotInitializing, "Threshold");

			AddComponent(this.Threshold);
			
			this.Enable = new Audio.Common.Components.Enable(this, this.GetStateDetails<bool>(StateDetailsEnum.Enable),
				(x => InvokeCommand(new Commands.SetEnable(x, GetBlockPath() + ".Enable"))), IsNotInitializing, "Enable");
			AddComponent(this.Enable);
		}
	}
}
