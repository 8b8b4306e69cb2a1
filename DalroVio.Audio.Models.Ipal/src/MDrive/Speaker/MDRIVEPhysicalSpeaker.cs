/*
 * Gives this physical speaker model its own state details for electrical, electromechanical and
 * acoustic parameters, which take precedence over the base class. GetStateDetailsInternal reads a
 * static register shared by all instances and hands any other key to the base implementation.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Ipal.IPAL.Speaker;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using DalroVio.PrivateSecurity;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using static DalroVio.Audio.Models.Ipal.IPAL.Speaker.BaseSpeaker;
using static DalroVio.Audio.Models.Ipal.IPAL.Speaker.PhysicalSpeaker;

namespace DalroVio.Audio.Models.Ipal.MDrive.Speaker
{
	/// <summary>
	/// Exported to MEF under its own concrete type.
	/// </summary>
	[Export(typeof(MDRIVEPhysicalSpeaker))]
	public class MDRIVEPhysicalSpeaker : PhysicalSpeaker
	{
		/// <summary>
		/// Mixes keys from two enum types, BaseSpeaker.StateDetailsEnum and
		/// PhysicalSpeaker.StateDetailsEnum; because boxed enums compare by type as well as value,
		/// entries of the two types never collide even when their underlying numbers coincide.
		/// </summary>
		private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
		{
			{
				BaseSpeaker.StateDetailsEnum.ElectricalCMES,
				new NumericalChangeableStateDetails(0.00404367, -2000000, 20000000, 1e-08, 1, UnitMeasure.Farad)
			},
			{
				BaseSpeaker.StateDetailsEnum.ElectricalLCES,
				new NumericalChangeableStateDetails(0.00604734, -2000000, 20000000, 1e-08, 1, UnitMeasure.Henry)
			},
			{
				BaseSpeaker.StateDetailsEnum.ElectricalRe,
				new NumericalChangeableStateDetails(0.26, -2000000, 20000000, 0.0001, 1, UnitMeasure.Ohm)
			},
			{
				BaseSpeaker.StateDetailsEnum.ElectroMechanicalBL,
				new NumericalChangeableStateDetails(23.9987, 1, 100, 0.0001, 1, UnitMeasure.None)
			},
			{
				BaseSpeaker.StateDetailsEnum.ElectroMechanicalCMS,
				new NumericalChangeableStateDetails(1.05E-05, 1E-06, 0.001, 1E-08, 1, UnitMeasure.None)
			},
			{
				BaseSpeaker.StateDetailsEnum.ElectroMechanicalMMS,
				new NumericalChangeableStateDetails(2.3289, 0.01, 50, 0.0001, 1, UnitMeasure.None)
			},
			{
				BaseSpeaker.StateDetailsEnum.ElectroMechanicalRMS,
				new NumericalChangeableStateDetails(55.9977, 1, 1000, 0.0001, 1, UnitMeasure.None)
			},
			{
				BaseSpeaker.StateDetailsEnum.Re,
				new NumericalChangeableStateDetails(0.26, 0.05, 10, 0.0001, 1, UnitMeasure.Ohm)
			},
			{
				BaseSpeaker.StateDetailsEnum.RefEff,
				new NumericalChangeableStateDetails(2.6, -4.65245506207883E+16, 4.65245506207883E+16, 0.01, 1, UnitMeasure.None)
			},
			{
				BaseSpeaker.StateDetailsEnum.RoMedium,
				new NumericalChangeableStateDetails(1.18, 0.5, 2, 0.01, 1, UnitMeasure.None)
			},
			{
				BaseSpeaker.StateDetailsEnum.SPL,
				new NumericalChangeableStateDetails(96.25, -10000000, 10000000, 0.01, 1, UnitMeasure.Decibel)
			},
			{
				BaseSpeaker.StateDetailsEnum.Sd,
				new NumericalChangeableStateDetails(0.342, 0.01, 10, 0.0001, 1, UnitMeasure.Meter)
			},
			{
				BaseSpeaker.StateDetailsEnum.SoundSpeed,
				new NumericalChangeableStateDetails(345, 250, 500, 1, 2, UnitMeasure.MetersPerSecond)
			},
			{
				PhysicalSpeaker.StateDetailsEnum.TotalInductance,
				new NumericalChangeableStateDetails(6200, 0, 50000, 1, 10, UnitMeasure.MicroHenry)
			}
		};

		/// <summary>
		/// Adds no setup, since the register is static and needs no per-instance state.
		/// </summary>
		public MDRIVEPhysicalSpeaker(IComponentContainer parent)
			: base(parent)
		{
		}

		protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
		{
			DalroVio.Entities.Components.Generic.IStateDetails<T> result = null;
			// This branch alone decides whether the base is asked, so a key present in the
			// register never reaches the base, even when the cast below fails.
			if (m_stateDetailsRegister.ContainsKey(objectId))
			{
				// The as cast yields null when the requested T differs from the type the entry was
				// built for, and that null is returned as is.
				result = (m_stateDetailsRegister[objectId] as DalroVio.Entities.Components.Generic.IStateDetails<T>);
			}
			else
			{
				// Keys not in the register, including other speaker states, fall through to the
				// PhysicalSpeaker handling.
				result = base.GetStateDetailsInternal<T>(objectId);
			}
			return result;
		}
	}
}
