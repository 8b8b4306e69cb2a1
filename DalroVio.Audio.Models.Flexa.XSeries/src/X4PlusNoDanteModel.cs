/*
 * Defines the four-in, four-out Plus model without Dante by supplying per-model state details from
 * three static lookup tables built once in the static constructor. Each TryExtractStateDetails
 * overload checks its own table first and falls back to the base class only on a miss, so an entry
 * here replaces whatever the base would return for the same key. The type-keyed table is consulted
 * only when a caller passes a target type, which lets values for the Way type differ from the
 * general ones.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.XSeries;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.XSeries;

public class X4PlusNoDanteModel : XSeriesPlusNoDanteModel
{
	private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;

	/// <summary>
	/// Keyed by exact component type, so a subclass of a listed type does not match, because
	/// Dictionary compares Type keys by equality.
	/// </summary>
	private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister;

	/// <summary>
	/// Boxed enum keys match only when both the enum type and the value agree, so an id from
	/// another enum with the same number falls through to the base.
	/// </summary>
	private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

	public override int NumberOfInputChannels => 4;

	public override int NumberOfOutputChannels => 4;

	static X4PlusNoDanteModel()
	{
		m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
		{
			{
				MaxMainsCurrentStateDescriptor.Instance,
				new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 30.0, 10.0, 30.0, 1.0, 5.0, UnitMeasure.Ampere)
			}
		};
		m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
		{
			{
				(StateDetailsMaxSupportedThresholdEnum)1,
				new NumericalChangeableStateDetails(0.0, 0.0, 210.0, 0.1, 1.0, UnitMeasure.Watt)
			},
			{
				(StateDetailsMaxSupportedThresholdEnum)0,
				new NumericalChangeableStateDetails(0.0, 0.0, 300.0, 0.1, 1.0, UnitMeasure.Ampere)
			},
			{
				(StateDetailsMaxSupportedThresholdEnum)4,
				new NumericalChangeableStateDetails(0.0, 0.0, 300.0, 0.1, 1.0, UnitMeasure.Volt)
			},
			{
				(StateDetailsMaxSupportedThresholdEnum)2,
				new NumericalChangeableStateDetails(0.0, 0.0, 6900.0, 0.1, 1.0, UnitMeasure.Celsius)
			},
			{
				(StateDetailsMaxSupportedThresholdEnum)3,
				new NumericalChangeableStateDetails(0.0, 0.0, 60.0, 0.1, 1.0, UnitMeasure.Volt)
			}
		};
		m_stateDetailsOverrideRegister = new Dictionary<Type, Dictionary<Enum, IStateDetails>>
		{
			{
				typeof(Way),
				new Dictionary<Enum, IStateDetails>
				{
					{
						(BaseSignalOutput.StateDetailsEnum)0,
						new NumericalChangeableStateDetails(0.0, 0.0, 250.0, 0.01, 5.0, UnitMeasure.Volt)
					},
					{
						(BaseSignalOutput.StateDetailsEnum)3,
						new NumericalChangeableStateDetails(0.0, 0.0, 350.0, 0.01, 5.0, UnitMeasure.Volt)
					}
				}
			}
		};
	}

	/// <summary>
	/// Version "4" reaches the root model as "4p_ND" after the Plus and no-Dante constructors add
	/// "p" and "_ND".
	/// </summary>
	public X4PlusNoDanteModel()
		: base("4")
	{
	}

	/// <summary>
	/// Rejects only BlockBase itself; derived block types still pass because the comparison is on
	/// the exact type.
	/// </summary>
	protected override bool IsStateDetailsTypeSupported(Type type)
	{
		return type != typeof(BlockBase);
	}

	protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
	{
		// Both the type and the id must be listed here; otherwise the base handles the request.
		if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var value) && value.TryGetValue(stateDetailsId, out details))
		{
			return true;
		}

		return base.TryExtractStateDetails(stateDetailsId, forType, out details);
	}

	protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
	{
		// The short-circuit queries the base only on a miss, and the base's out value then
		// replaces the default left by TryGetValue.
		return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
	}

	protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
	{
		return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
	}
}
