/*
 * Supplies the 2K variant's state-detail limits to the Nova8L base model through the same
 * three-level lookup scheme as the 1K model. Each TryExtractStateDetails override consults its own
 * static dictionary first and delegates to the base on a miss. The figures are higher: 160 V, 500
 * W and 30 A, and the mains-current entry passes 6, 4, 6, 1 and 3.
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
	public class Nova8L2KModel : Nova8LBasedModel
	{
		#region fields

		#region statics

		/// <summary>
		/// Only MaxMainsCurrentStateDescriptor.Instance is registered, so lookup succeeds here only
		/// for that exact key.
		/// </summary>
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
		private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister;
		/// <summary>
		/// Answers enum ids without a component type, such as the
		/// StateDetailsMaxSupportedThresholdEnum values.
		/// </summary>
		private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

		#endregion statics

		#endregion fields

		#region constructors

		static Nova8L2KModel()
		{
			m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
			{
				{ MaxMainsCurrentStateDescriptor.Instance,
					new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 6, 4, 6, 1, 3, UnitMeasure.Ampere) }
			};

			m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
			{
				{ StateDetailsMaxSupportedThresholdEnum.BRIDGE, new NumericalChangeableStateDetails(0, 0, 160.0, 0.1, 1, UnitMeasure.Volt) },
				{ StateDetailsMaxSupportedThresholdEnum.MONO, new NumericalChangeableStateDetails(0, 0, 160.0, 0.1, 1, UnitMeasure.Volt) },
				{ StateDetailsMaxSupportedThresholdEnum.STEREO, new NumericalChangeableStateDetails(0, 0, 160.0, 0.1, 1, UnitMeasure.Volt) },
				{ StateDetailsMaxSupportedThresholdEnum.MAX_POWER, new NumericalChangeableStateDetails(0, 0, 500.0, 0.1, 1, UnitMeasure.Watt) },
				{ StateDetailsMaxSupportedThresholdEnum.MAX_CURRENT, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere) }
			};

			// Per-component overrides for Way only. They repeat the model-wide ceilings (160 V,
			// 500 W, 30 A) with different trailing numeric arguments, so the same limit can be
			// reported with other settings for Way.
			m_stateDetailsOverrideRegister = new Dictionary<Type, Dictionary<Enum, IStateDetails>>
			{
				{
					typeof(Way),
					new Dictionary<Enum, IStateDetails>
					{
					 { BaseSignalOutput.StateDetailsEnum.MAX_BRIDGE_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(0, 0, 160.0, 0.01, 5, UnitMeasure.Volt) },
						{ BaseSignalOutput.StateDetailsEnum.MAX_MONO_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(0, 0, 160.0, 0.01, 5, UnitMeasure.Volt) },
					 { OutputProcessingLine.StateDetailsEnum.MAX_POWER, new NumericalChangeableStateDetails(0, 0, 500.0, 1.0, 50, UnitMeasure.Watt) },
						{ BaseSignalOutput.StateDetailsEnum.MAX_BRIDGE_OUTPUT_CURRENT, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 2, UnitMeasure.Ampere) },
						{ BaseSignalOutput.StateDetailsEnum.MAX_MONO_OUTPUT_CURRENT, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 2, UnitMeasure.Ampere) }
					}
				}
			};
		}

		/// <summary>
		/// Only the "2K" tag reaches the base; the variant's limits come from the static registers.
		/// </summary>
		public Nova8L2KModel() : base("2K")
		{

		}
		#endregion constructors

		#region methods

		#region override_all

		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// Returns true from this model's descriptor entry or else whatever the base reports.
			return
				m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
				base.TryExtractStateDetails(descriptor, out details);

		}

		protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
		{
			// Both keys must match before the override applies; a null forType or stateDetailsId
			// makes the dictionary throw.
			if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var currentStateDetailsOverriddenMembers) &&
				currentStateDetailsOverriddenMembers.TryGetValue(stateDetailsId, out details))
			{
				return true;
			}

			return base.TryExtractStateDetails(stateDetailsId, forType, out details);
		}

		protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
		{
			// Any threshold enum not registered above is resolved by the base implementation.
			return
				m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
				base.TryExtractStateDetails(stateDetailsId, out details);
		}

		#endregion override_all

		#endregion methods
	}

}
