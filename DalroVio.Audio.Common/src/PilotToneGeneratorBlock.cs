/*
 * Models a standalone pilot tone generator as a lockable block with three components: Enable,
 * Frequency and Amplitude. Each component's setter sends a command addressed to the block path
 * plus that component's suffix. Each component's limits come from a static register that this
 * class checks before its base. The Amplitude component is a Threshold, so its changes go out as
 * SetThreshold commands.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using System;
using System.Collections.Generic;

using DalroVio.Globalization;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common
{
	public class PilotToneGeneratorBlock : LockableBlockBase, ISupportEnable
	{
		#region Enums 

		public enum StateDetails
		{
			Frequency,
			Amplitude
		}

		#endregion

		#region Fields

		/// <summary>
		/// Static and shared by every instance; keys not listed here fall through to the base
		/// lookup.
		/// </summary>
		private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

		#endregion

		#region Static Constructor

		static PilotToneGeneratorBlock()
		{
			m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
			{
				{ StateDetailsEnum.Enable, new BooleanStateDetails(false) },
				{ PilotToneGeneratorBlock.StateDetails.Frequency, new NumericalChangeableStateDetails(20000, 20, 22000, 1, 25, UnitMeasure.Hertz) },
				{ PilotToneGeneratorBlock.StateDetails.Amplitude, new NumericalChangeableStateDetails(2, 0.1, 40, 0.01, 1, UnitMeasure.Volt) }
			};
		}

		#endregion
		public Enable Enable { get; private set; }

		public Frequency Frequency { get; private set; }

		public Threshold Amplitude { get; private set; }

		#region Constructors

		public PilotToneGeneratorBlock(string blockId, IComponentContainer parent)
			: this(blockId, null, parent)
		{
		}

		public PilotToneGeneratorBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
			: base(blockId, components, parent)
		{
			// The lambda reads this.Enable.EditableState only when it runs, which is after the
			// property has been assigned, and sends it along with the new value.
			this.Enable = new Enable(this, this.GetStateDetails<bool>(StateDetailsEnum.Enable), (value => InvokeCommand(new SetEnable(value, GetBlockPath() + ".Enable", this.Enable.EditableState))), IsNotInitializing, "Enable");
			AddComponent(this.Enable);

			this.Frequency = new Frequency(this, this.GetStateDetails<double>(PilotToneGeneratorBlock.StateDetails.Frequency), (x => InvokeCommand(new SetFrequency(x, GetBlockPath() + ".Frequency"))), IsNotInitializing, "Frequency");
			AddComponent(this.Frequency);

			// Addressed as ".Amplitude" even though it is built from the Threshold component and
			// the SetThreshold command.
			this.Amplitude = new Threshold(this, this.GetStateDetails<double>(PilotToneGeneratorBlock.StateDetails.Amplitude), (x => InvokeCommand(new SetThreshold(x, GetBlockPath() + ".Amplitude"))), IsNotInitializing, "Amplitude");
			AddComponent(this.Amplitude);
		}

		#endregion

		#region Methods

		protected override string GetContainerDescription()
		{
			return "Pilot tone generator settings";
		}

		protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
		{
			IStateDetails<T> rawStateDetails;

			// Returns null rather than deferring to the base if the registered entry does not
			// match the requested T.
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

		#endregion
	}
}
