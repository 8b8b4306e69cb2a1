/*
 * Extends the simple pilot tone block with a settable Frequency component whose changes go out as
 * SetFrequency commands addressed to the block path plus ".Frequency". A static register supplies
 * state details for the frequency key and passes every other key to the base lookup. Enabling the
 * block re-sends the current frequency and both decoded thresholds before the SetEnable command.
 */
namespace DalroVio.Audio.Common
{
	using Commands;
	using Components;
	using DalroVio.Entities;
	using DalroVio.Audio.Components.Details;
	using DalroVio.Entities.Components;
	using Globalization;
	using Common.Equalizers.Commands;
	using Common.Equalizers.Filters.Components;
	using System;
	using System.Collections.Generic;
	using DalroVio.Entities.Components.Base;
	using DalroVio.Entities.Components.Generic;

	public class PilotToneBlock : SimplePilotToneBlock
	{
		#region Fields

		/// <summary>
		/// Static and shared by every instance; only the keys listed here override the base class
		/// lookup.
		/// </summary>
		private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

		#endregion

		#region Static Constructor

		static PilotToneBlock()
		{
			m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
			{
				{ SimplePilotToneBlock.StateDetails.Frequency, new NumericalChangeableStateDetails(20000, 20, 22000, 1, 25, UnitMeasure.Hertz) }
			};
		}

		#endregion
		public Frequency Frequency { get; private set; }

		/// <summary>
		/// Chains with no initial components and Amplitude as the measurement type.
		/// </summary>
		public PilotToneBlock(string blockId, IComponentContainer parent)
			: this(blockId, null, parent, SimplePilotToneBlock.StateDetails.Amplitude)
		{
		}

		public PilotToneBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, SimplePilotToneBlock.StateDetails measType)
			: base(blockId, components, parent, measType)
		{	
			this.Frequency = new Frequency(this, this.GetStateDetails<double>(SimplePilotToneBlock.StateDetails.Frequency), (x => InvokeCommand(new SetFrequency(x, this.GetBlockPath() + ".Frequency"))), IsNotInitializing, "Frequency");
			AddComponent(this.Frequency);
		}

		protected override Enable GetEnableComponent()
		{
			return new Enable(this, this.GetStateDetails<bool>(Components.StateDetailsEnum.Enable), (value =>
			{
				// On enable, the stored frequency and thresholds are pushed first, so they go out
				// ahead of the SetEnable command; disabling sends only SetEnable.
				if (value == true)
				{
					this.Frequency.InvokeCommand(this.Frequency.EditableState);
					this.LowThr.InvokeCommand(this.LowThr.DecodedEditableState);
					this.HighThr.InvokeCommand(this.HighThr.DecodedEditableState);
				}
				InvokeCommand(new SetEnable(value, GetBlockPath() + ".Enable", this.Enable.EditableState));
			}), IsNotInitializing, "Enable");
		}

		protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
		{
			IStateDetails<T> rawStateDetails;

			if (m_StateDetailsRegister.ContainsKey(objectId))
			{
				// The as-cast yields null, not a fallback to the base, when the registered details
				// are not IStateDetails<T> for the requested T.
				rawStateDetails = m_StateDetailsRegister[objectId] as IStateDetails<T>;
			}
			else
			{
				rawStateDetails = base.GetStateDetailsInternal<T>(objectId);
			}
			return rawStateDetails;
		}

	}
}
