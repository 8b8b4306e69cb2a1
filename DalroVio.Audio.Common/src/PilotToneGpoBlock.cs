/*
 * Adds a GPO enable switch to the pilot tone block and makes its low and high thresholds convert
 * between linear volts and dBu through ConversionHelper. Status snapshots it produces carry a
 * ThrInDbu flag. Incoming snapshots without that flag have their threshold values converted to dBu
 * before the base applies them. State-detail lookups check this class's register, then
 * PilotToneBlock's, then SimplePilotToneBlock's.
 */
namespace DalroVio.Audio.Common
{
	using Commands;
	using Components;
	using DalroVio.Entities;
	using DalroVio.Audio.Components.Details;
	using DalroVio.Entities.Components;
	using Globalization;
	using Mathematics;
	using DalroVio.Extensions;
	using System;
	using System.Collections.Generic;
	using DalroVio.Entities.Components.Generic;

	public class PilotToneGpoBlock : PilotToneBlock
	{
		#region Fields

		private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

		#endregion

		#region Static Constructor

		static PilotToneGpoBlock()
		{
			m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
			{
				{ SimplePilotToneBlock.StateDetails.LowThr, new NumericalChangeableStateDetails(8.2, -50, 14, DEFAULT_THR_MIN, DEFAULT_THR_MIN, UnitMeasure.DecibelUnspecified) },
				{ SimplePilotToneBlock.StateDetails.HighThr, new NumericalChangeableStateDetails(8.2, -50, 14, DEFAULT_THR_MIN, DEFAULT_THR_MIN, UnitMeasure.DecibelUnspecified) },
				{ SimplePilotToneBlock.StateDetails.GpoEnable, new BooleanStateDetails(false) }
			};
		}

		#endregion
		public Enable GpoEnable { get; private set; }

		#region Constructors

		public PilotToneGpoBlock(string blockId, IComponentContainer parent)
			: base(blockId, parent)
		{
			this.GpoEnable = new Enable(this, this.GetStateDetails<bool>(SimplePilotToneBlock.StateDetails.GpoEnable), (value => InvokeCommand(new SetEnable(value, GetBlockPath() + ".GpoEnable", this.GpoEnable.EditableState))), IsNotInitializing, "GpoEnable");
			AddComponent(this.GpoEnable);
			// Each threshold gets both directions, and the same pair is set on LowThr and HighThr
			// so the two stay consistent.
			this.LowThr.EncodeValue = ConversionHelper.LinearVToDbu;
			this.LowThr.DecodeValue = ConversionHelper.DbuVToLinear;
			this.HighThr.EncodeValue = ConversionHelper.LinearVToDbu;
			this.HighThr.DecodeValue = ConversionHelper.DbuVToLinear;
		}

		#endregion

		#region Methods



		protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
		{
			IStateDetails<T> rawStateDetails;

			if (m_StateDetailsRegister.ContainsKey(objectId))
			{
				rawStateDetails = m_StateDetailsRegister[objectId] as IStateDetails<T>;
			}
			else
			{
				rawStateDetails = base.GetStateDetailsInternal<T>(objectId);
			}
			return rawStateDetails;
		}

		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Undefined)
		{
			BaseStatus status = base.GetStatus(operation);
			// Marks the snapshot so that SetStatus below skips the conversion when it is loaded
			// back.
			status.Registry["ThrInDbu"] = true;
			return status;
		}

		#endregion

		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
		{
			// A missing flag and a false flag both count as linear values; this rewrites the
			// caller's status object in place.
			if(!(status.Registry.TryGetValue("ThrInDbu", out bool isThrInDbu) && isThrInDbu))
			{
				double value;

				if(status.Registry.TryGetValue("lowth", out value))
				{
					status.Registry["lowth"] = ConversionHelper.LinearVToDbu(value);
				}
				if(status.Registry.TryGetValue("highth", out value))
				{
					status.Registry["highth"] = ConversionHelper.LinearVToDbu(value);
				}
				// Setting the flag makes a second pass over the same status skip conversion, so
				// the values are not converted twice.
				status.Registry["ThrInDbu"] = true;
			}
			base.SetStatus(status, operation);
		}
	}
}
