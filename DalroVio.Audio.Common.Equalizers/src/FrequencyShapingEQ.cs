/*
 * A two-band equalizer: one layer holding two parametric filters. State details come from a shared
 * static table, with any other id passed to the base equalizer. InnerInitialize runs the base
 * initialization, adds the layer, then fills it with filters made by GenerateFilter, each one
 * initialized before it is added. GetOthersEq returns an empty collection.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers
{
	public class FrequencyShapingEQ : Equalizer
	{
		#region private & Internal fields

		private const int FILTER_NUM = 2;
		// Shared by every instance: each filter starts at 0 dB, 1000 Hz, Q 1.4, 0.5 dB/octave, with
		// the type limited to peaking, low shelf or high shelf.
		private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
		{
			{ IIRFilter.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0.0, Parametric.GainCoercer, UnitMeasure.Decibel) },
			{ IIRFilter.StateDetailsEnum.Frequency, new NumericalChangeableStateDetails(1000.0, Parametric.FrequencyCoercer, DalroVio.Audio.Common.Filters.Common.FrequencyChanger, UnitMeasure.Hertz) },
			{ IIRFilter.StateDetailsEnum.Q, new NumericalChangeableStateDetails(1.4, Parametric.QCoercer, UnitMeasure.None) },
			{ IIRFilter.StateDetailsEnum.Slope, new NumericalChangeableStateDetails(0.5, Parametric.SlopeCoercer, UnitMeasure.DecibelPerOctave) },
			{ IIRFilter.StateDetailsEnum.Type, new EnumerableStateDetails<ParametricFilterType>(ParametricFilterType.Peaking,
				new EnumerableValueCoercer<ParametricFilterType>(ParametricFilterType.Peaking, ParametricFilterType.LowShelving, ParametricFilterType.HighShelving)) }
		};
		#endregion

		#region Constructors

		public FrequencyShapingEQ(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) 
			: base(blockId, components, parent)
		{
		}

		public FrequencyShapingEQ(string blockId, IComponentContainer parent) 
			: base(blockId, new List<IComponent>(), parent)
		{
		}

		#endregion

		#region Protected Methods

		protected override string GetEqualizerName()
		{
			return "Freq shape eq";
		}

		protected override void InnerInitialize()
		{
			base.InnerInitialize();
			// The layer must be added before the loop, which reads it back as Layers[0].
			Add(new Layer("Layer ", "Layers.", 0, null, 2, this));

			for (int i = 0; i < FILTER_NUM; i++)
			{
				// Ids come out as "Filters.0" and "Filters.1".
				var filter = GenerateFilter("Filters." + i, (Layer)Layers[0]);
				((Layer)Layers[0]).AddBlock(filter);
			}
		}

		/// <summary>
		/// Ids in the static table never reach the base class; if the stored details do not
		/// implement IStateDetails&lt;T&gt;, the cast gives null instead of falling back.
		/// </summary>
		protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
		{
			IStateDetails<T> result;
			if (m_StateDetailsRegister.ContainsKey(objectId))
			{
				result = m_StateDetailsRegister[objectId] as IStateDetails<T>;
			}
			else
			{
				result = base.GetStateDetailsInternal<T>(objectId);
			}
			return result;
		}

		#endregion

		#region Public Methods

		public override Filter GenerateFilter(string filterId, Layer layer)
		{
			// The filter is created with no components and initialized here, so callers receive it
			// ready to add to the layer.
			var filter = new ParametricFilter(filterId, null, layer);
			filter.Initialize();
			return filter;
		}

		/// <summary>
		/// To be implemented in the modified versions of frequency shaping eqs
		/// </summary>
		public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
		{
			// A new collection on each call, so no caller shares or fills another's.
			return new SimpleObservableCollection<EqualizerWrapper>();
		}

		#endregion
	}
}
