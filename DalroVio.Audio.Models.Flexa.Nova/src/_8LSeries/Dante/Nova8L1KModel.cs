/*
 * Supplies the 1K variant's state-detail limits to the Nova8L base model by overriding its three
 * TryExtractStateDetails lookups. Each override first checks one of three static dictionaries and
 * falls back to the base implementation when the key is absent. The first dictionary is keyed by
 * descriptor, the second by enum id, and the third by component type and then enum id. The
 * dictionaries are filled once in the static constructor, shared by every instance, and only read
 * afterwards.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Nova._8LSeries.Dante
{
	public class Nova8L1KModel : Nova8LBasedModel
	{
		#region fields

		#region statics

		/// <summary>
		/// Holds only the mains-current entry, so every other descriptor goes to the base lookup.
		/// </summary>
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
		/// <summary>
		/// Only typeof(Way) is present, so no other component type gets an override from this
		/// model.
		/// </summary>
		private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister;
		/// <summary>
		/// Model-wide thresholds: 140 V for the voltage modes, 250 W for power and 20 A for
		/// current.
		/// </summary>
		private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

		#endregion statics

		#endregion fields

		#region constructors

		static Nova8L1KModel()
		{
			m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
			{
				{ MaxMainsCurrentStateDescriptor.Instance,
					new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 4, 2, 4, 1, 1, UnitMeasure.Ampere) }
			};

			m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
			{
				{ StateDetailsMaxSupportedThresholdEnum.BRIDGE, new NumericalChangeableStateDetails(0, 0, 140.0, 0.1, 1, UnitMeasure.Volt) },
				{ StateDetailsMaxSupportedThresholdEnum.MONO, new NumericalChangeableStateDetails(0, 0, 140.0, 0.1, 1, UnitMeasure.Volt) },
				{ StateDetailsMaxSupportedThresholdEnum.STEREO, new NumericalChangeableStateDetails(0, 0, 140.0, 0.1, 1, UnitMeasure.Volt) },
				{ StateDetailsMaxSupportedThresholdEnum.MAX_POWER, new NumericalChangeableStateDetails(0, 0, 250.0, 0.1, 1, UnitMeasure.Watt) },
				{ StateDetailsMaxSupportedThresholdEnum.MAX_CURRENT, new NumericalChangeableStateDetails(0, 0, 20, 0.1, 1, UnitMeasure.Ampere) }
			};

			// The Way entries keep the model-wide ceilings but pass 0.01 and 5 (1.0 and 50 for
			// power) where the model-wide register passes 0.1 and 1. Boxed enum keys compare by
			// enum type as well as value, so OutputProcessingLine's MAX_POWER cannot collide with
			// BaseSignalOutput's members.
			m_stateDetailsOverrideRegister = new Dictionary<Type, Dictionary<Enum, IStateDetails>>
			{
				{
					typeof(Way),
					new Dictionary<Enum, IStateDetails>
					{
					 { BaseSignalOutput.StateDetailsEnum.MAX_BRIDGE_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(0, 0, 140.0, 0.01, 5, UnitMeasure.Volt) },
						{ BaseSignalOutput.StateDetailsEnum.MAX_MONO_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(0, 0, 140.0, 0.01, 5, UnitMeasure.Volt) },
					 { OutputProcessingLine.StateDetailsEnum.MAX_POWER, new NumericalChangeableStateDetails(0, 0, 250.0, 1.0, 50, UnitMeasure.Watt) },
						{ BaseSignalOutput.StateDetailsEnum.MAX_BRIDGE_OUTPUT_CURRENT, new NumericalChangeableStateDetails(0, 0, 20, 0.01, 2, UnitMeasure.Ampere) },
						{ BaseSignalOutput.StateDetailsEnum.MAX_MONO_OUTPUT_CURRENT, new NumericalChangeableStateDetails(0, 0, 20, 0.01, 2, UnitMeasure.Ampere) }
					}
				}
			};
		}

		public Nova8L1KModel() : base("1K")
		{

		}
		#endregion constructors

		#region methods

		#region override_all

		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			return
				m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
				base.TryExtractStateDetails(descriptor, out details);

		}

		protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
		{
			// The outer key must equal typeof(Way) exactly, so a type derived from Way falls
			// through to the base, as does Way with an id it lacks.
			if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var currentStateDetailsOverriddenMembers) &&
				currentStateDetailsOverriddenMembers.TryGetValue(stateDetailsId, out details))
			{
				return true;
			}

			return base.TryExtractStateDetails(stateDetailsId, forType, out details);
		}



		/// <summary>
		/// The short-circuit lets this model's entry win; on a miss, details is overwritten by the
		/// base call.
		/// </summary>
		protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
		{
			return
				m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
				base.TryExtractStateDetails(stateDetailsId, out details);
		}

		#endregion override_all

		#endregion methods
	}

}
