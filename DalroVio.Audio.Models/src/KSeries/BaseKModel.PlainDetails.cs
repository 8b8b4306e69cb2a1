using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// The state details of the K and KDSP amplifiers that the models' registers do not hold.
	/// </summary>
	/// <remarks>
	/// The sources register only a few details per K/KDSP model (the output voltage and current
	/// ranges, the damping and crossover settings); the amplifiers ask for about 140 more (their
	/// measures, switches, KAESOP network and AES3 settings, locks, equalizer and limiter
	/// parameters). For those the sources give no values, so each gets the plainest working form,
	/// built from the kind of details asked for and the kind of descriptor: a switch is off, a
	/// choice allows every member of its enum and starts at the first, a measure or a setting
	/// takes any value from -1e6 to 1e6 (nothing a device reports is clamped) and starts at 0, in
	/// the unit of its descriptor kind, a counter runs from 0 up, an address is empty, a text is
	/// empty and a code is 0. A register entry, where the sources give one, always wins.
	/// </remarks>
	public abstract partial class BaseKModel
	{
		private const double PLAIN_RANGE = 1e6;

		/// <summary>
		/// The custom FIR filters of the KDSP hold 384 taps (the KDSP custom FIR settings view
		/// measures its longest response as 384 samples).
		/// </summary>
		private const int PLAIN_TAPS_COUNT = 384;

		private static readonly ConcurrentDictionary<(StateDescriptor, Type), IStateDetails> m_PlainDetails = new();

		public override T GetStateDetails<T>(StateDescriptor descriptor)
		{
			if (TryGetStateDetails(descriptor, out T details))
			{
				return details;
			}

			// One instance per descriptor and kind, so every component asking for the same
			// descriptor shares its details as it would share a register entry.
			if (descriptor != null && m_PlainDetails.GetOrAdd((descriptor, typeof(T)), key => CreatePlainDetails(key.Item2, key.Item1)) is T plain)
			{
				return plain;
			}

			return base.GetStateDetails<T>(descriptor);
		}

		private static IStateDetails CreatePlainDetails(Type type, StateDescriptor descriptor)
		{
			if (type == typeof(BooleanStateDetails) || type == typeof(IStateDetails<bool>) || type == typeof(EnumerableStateDetails<bool>))
				return new BooleanStateDetails(descriptor as BooleanStateDescriptor, false);
			if (type == typeof(NumericalChangeableStateDetails) || type == typeof(IStateDetails<double>))
				return new NumericalChangeableStateDetails(descriptor as NumericalStateDescriptor, 0, -PLAIN_RANGE, PLAIN_RANGE, 1, 10, UnitOf(descriptor));
			if (type == typeof(NumericalStateDetails))
				return new NumericalStateDetails(descriptor as NumericalStateDescriptor, 0, -PLAIN_RANGE, PLAIN_RANGE, UnitOf(descriptor));
			if (type == typeof(DiscreteStateDetails) || type == typeof(IStateDetails<int>))
				return new DiscreteStateDetails(descriptor as DiscreteStateDescriptor, 0, 0, int.MaxValue);
			if (type == typeof(IPAddressStateDetails))
				return new IPAddressStateDetails(descriptor, IPAddress.Any);
			if (type == typeof(MACAddressStateDetails))
				return new MACAddressStateDetails(descriptor, PhysicalAddress.None);
			if (type == typeof(TapsStateDetails))
				return new TapsStateDetails(descriptor, PLAIN_TAPS_COUNT);
			if (type == typeof(EnumerableStateDetails<double>))
				// The selectable values (the K input gains) go to the device as a byte.
				return Choice(descriptor, Enumerable.Range(0, 256).Select(value => (double)value).ToArray());

			if (type.IsGenericType)
			{
				Type argument = type.GetGenericArguments()[0];
				Type definition = type.GetGenericTypeDefinition();
				if (argument.IsEnum && (definition == typeof(EnumerableStateDetails<>) || definition == typeof(IStateDetails<>)))
				{
					return (IStateDetails)typeof(BaseKModel).GetMethod(nameof(EnumChoice), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
						.MakeGenericMethod(argument).Invoke(null, new object[] { descriptor });
				}
				if (definition == typeof(StateDetails<>) || definition == typeof(IStateDetails<>))
				{
					object defaultValue = argument == typeof(string) ? string.Empty : (argument.IsValueType ? Activator.CreateInstance(argument) : null);
					return (IStateDetails)Activator.CreateInstance(typeof(StateDetails<>).MakeGenericType(argument), descriptor, defaultValue);
				}
			}

			return null;
		}

		private static EnumerableStateDetails<T> EnumChoice<T>(StateDescriptor descriptor) where T : struct, Enum
		{
			return Choice(descriptor, Enum.GetValues<T>().Distinct().ToArray());
		}

		private static EnumerableStateDetails<T> Choice<T>(StateDescriptor descriptor, T[] allowedValues)
		{
			var coercer = new EnumerableValueCoercer<T>(allowedValues);
			return descriptor is EnumerableStateDescriptor enumerable
				? new EnumerableStateDetails<T>(enumerable, allowedValues[0], coercer)
				: new EnumerableStateDetails<T>(allowedValues[0], coercer);
		}

		/// <summary>
		/// The unit a descriptor's kind implies.
		/// </summary>
		private static UnitMeasure UnitOf(StateDescriptor descriptor)
		{
			return descriptor switch
			{
				VoltageStateDescriptor => UnitMeasure.Volt,
				CurrentStateDescriptor => UnitMeasure.Ampere,
				TemperatureStateDescriptor => UnitMeasure.Celsius,
				ImpedanceStateDescriptor => UnitMeasure.Ohm,
				FrequencyStateDescriptor => UnitMeasure.Hertz,
				GainStateDescriptor => UnitMeasure.Decibel,
				AttenuationStateDescriptor => UnitMeasure.Decibel,
				SlopeStateDescriptor => UnitMeasure.DecibelPerOctave,
				DelayStateDescriptor => UnitMeasure.Second,
				_ => UnitMeasure.None,
			};
		}
	}
}
