/*
 * Supplies this model's own state details for dynamic pressure control settings, ahead of the
 * defaults the base class would give. A static register maps each state enum value to its details.
 * GetStateDetailsInternal checks that register first and defers to the base implementation only
 * for keys it lacks. The register is shared by every instance.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Ipal.IPAL.Speaker;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using static DalroVio.Audio.Models.Ipal.IPAL.Speaker.DynamicPressureControl;

namespace DalroVio.Audio.Models.Ipal.MDrive.Speaker
{
	/// <summary>
	/// Exported to MEF under its own concrete type.
	/// </summary>
	[Export(typeof(MDRIVEDynamicPressureControl))]
	public class MDRIVEDynamicPressureControl : DynamicPressureControl
	{
		/// <summary>
		/// Keys are boxed enum values, so lookups match on both enum type and value, and an entry
		/// here hides any base details for the same key.
		/// </summary>
		private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
		{
			{
				StateDetailsEnum.ImpedanceCtrlLow,
				new NumericalChangeableStateDetails(500, 10, 2000, 1, 5, UnitMeasure.Hertz)
			},
			{
				StateDetailsEnum.ImpedanceCtrlHigh,
				new NumericalChangeableStateDetails(1000, 10, 2000, 1, 5, UnitMeasure.Hertz)
			},
			{
				StateDetailsEnum.ImpedanceCtrlAddedRe,
				new NumericalChangeableStateDetails(0, 0, 10, 0.01, 1, UnitMeasure.Ohm)
			},
			{
				StateDetailsEnum.PressureCtrlLow,
				new NumericalChangeableStateDetails(500, 10, 2000, 1, 5, UnitMeasure.Hertz)
			},
			{
				StateDetailsEnum.PressureCtrlHigh,
				new NumericalChangeableStateDetails(20, 10, 2000, 1, 5, UnitMeasure.Hertz)
			},
			{
				StateDetailsEnum.PressureCtrlGain,
				new NumericalChangeableStateDetails(-99, -100, 20, 0.5, 5, UnitMeasure.Decibel)
			},
			{
				StateDetailsEnum.PressureCtrlSlope,
				new NumericalChangeableStateDetails(6, 6, 12, 1, 2, UnitMeasure.DecibelPerOctave)
			}
		};

		public MDRIVEDynamicPressureControl(IComponentContainer parent)
			: base(parent)
		{
		}

		protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
		{
			DalroVio.Entities.Components.Generic.IStateDetails<T> result = null;
			if (m_stateDetailsRegister.ContainsKey(objectId))
			{
				// If T does not match the generic type the stored details were built with, the as
				// cast yields null and the base is not consulted, so the caller gets null rather
				// than a fallback.
				result = (m_stateDetailsRegister[objectId] as DalroVio.Entities.Components.Generic.IStateDetails<T>);
			}
			else
			{
				result = base.GetStateDetailsInternal<T>(objectId);
			}
			return result;
		}
	}
}
