/*
 * Writes per-way speaker settings from leg data into an amplifier's processing blocks, then locks
 * those blocks read-only. Callers build the manager with amplifier values that seed one shared
 * XSeriesConverter, may set the amplifier's maximum voltage, register way/leg pairs, and then call
 * Apply. For each pair, WorkOnWays loads the leg's compressor values into the converter and then
 * writes input gain, pre-output peaking, low-pass and crossover filters, output delay, gain and
 * polarity, FIR taps, output crossovers, ten-band EQ and both limiters. The pre-output crossovers
 * take their values from the grey box's bounded filter, and private helpers convert units and map
 * filter types.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.GreyBoxes.XSeriesManager;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa
{
	public class GrayBoxXSeriesManager
	{
		private const DalroVio.Entities.Components.LockingType DEFAULT_VISIBILITY = DalroVio.Entities.Components.LockingType.LockedReadOnly;

		private GreyBox m_GreyBox;
		/// <summary>
		/// Way/leg pairs that Apply walks in dictionary order; a way can be registered only once.
		/// </summary>
		private readonly Dictionary<Way, Leg> m_WayLeg = new();
		/// <summary>
		/// Built once from the constructor values and reused for every leg, so its per-leg inputs
		/// are reset at the start of each iteration in WorkOnWays.
		/// </summary>
		private XSeriesConverter m_xSeriesConverter;

		public GrayBoxXSeriesManager(GreyBox greyBox, float ampGain, int listenerDistance, int power, int impedence, int minimumHPFilterFreq, int hpFilterFreq)
		{
			m_GreyBox = greyBox;
			m_xSeriesConverter = new(ampGain, listenerDistance, power, impedence, minimumHPFilterFreq, hpFilterFreq);
		}

		#region Load
		public void SetAmpMaxVolt(int value)
		{
			m_xSeriesConverter.SetAmpMaxVolt(value);
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException when the same way is added twice and
		/// ArgumentNullException for a null way.
		/// </summary>
		public void AddWayLeg(Way way, Leg leg)
		{
			m_WayLeg.Add(way, leg);
		}

		#endregion

		/// <summary>
		/// Needs the grey box because the pre-output crossovers read its bounded filter; a null leg
		/// is skipped quietly, while a null grey box fails before any block is touched.
		/// </summary>
		public void Apply()
		{
			if(m_GreyBox is null)
			{
				throw new ArgumentNullException("GreyBox");
			}

			WorkOnWays();
		}

		/// <summary>
		/// Each way is written and locked in full before the next one starts, so an exception part
		/// way through leaves the earlier ways already applied and locked.
		/// </summary>
		private void WorkOnWays()
		{
			foreach(KeyValuePair<Way, Leg> wayLeg in m_WayLeg)
			{
				Way way = wayLeg.Key;
				Leg leg = wayLeg.Value;

				if(way is not null && leg is not null)
				{
					// Loads this leg's compressor values into the shared converter. It comes first
					// in each iteration, before AdvEqGain and the other converter reads below.
					m_xSeriesConverter.SetGreyBoxValues(leg.CompressorLimiter.AttackTime, leg.CompressorLimiter.ReleaseTime, leg.CompressorLimiter.Threshold, leg.CompressorLimiter.ClipMargin);

					// A way without an OutputEQ block cannot take delay, gain, FIR or EQ values,
					// so the whole apply stops here.
					OutputEQ outputEq = way.Blocks.OfType<OutputEQ>().FirstOrDefault();
					if(outputEq is null)
					{
						throw new Exception("OutputEqualizer is Null!");
					}

					Flexa rootAmplifier = way.RootEntity;
					int speakerIndex = way.Speaker.Index;
					// The speaker index selects this way's input line; the "as" cast yields null
					// when the entry is of another type, which is then reported.
					InputProcessingLine inputProcessingLine = rootAmplifier.InputProcessing.ProcessingLines[speakerIndex] as InputProcessingLine;
					if(inputProcessingLine is null)
					{
						throw new Exception("OutputEqualizer is Null!");
					}

					//Input gain
					inputProcessingLine.Equalizer.Gain.EditableState = m_xSeriesConverter.AdvEqGain();

					BlockBase preOutputProcessingLine = rootAmplifier.PreOutputProcessing.ProcessingLines[speakerIndex] as PreOutputProcessingLine;
					if(preOutputProcessingLine is null)
					{
						throw new Exception("preoutputProcessingLine is Null!");
					}

					// First() throws InvalidOperationException when the pre-output line holds no
					// PreoutEQ.
					PreoutEQ preOutEq = (preOutputProcessingLine.Blocks.OfType<PreoutEQ>()).First();

					//Use block at index 2 to hold peakingFilter
					ParametricFilter peakingFilter = preOutEq.Layers[0].Filters[2] as ParametricFilter;
					// Filter positions in the PreoutEQ first layer are fixed: 1 is read as the
					// high-pass crossover, 2 as the peaking filter, 3 as the low-pass filter, and
					// the last entry as the low-pass crossover.
					ParametricFilter lowpassFilter = preOutEq.Layers[0].Filters[3] as ParametricFilter;

					if(peakingFilter is null)
					{
						throw new Exception("peakingFilter is Null!");
					}

					if(lowpassFilter is null)
					{
						throw new Exception("lowpassFilter is Null!");
					}

					// Forces the filter types before the converter values are written, whatever
					// type the slots held before.
					lowpassFilter.Type.EditableState = ParametricFilterType.LowPass;

					//PreOutput
					peakingFilter.Type.EditableState = ParametricFilterType.PeakingEQ;
					peakingFilter.Frequency.EditableState = m_xSeriesConverter.PeakingFrequency();
					peakingFilter.Q.EditableState = m_xSeriesConverter.PeakingQ();
					peakingFilter.Gain.EditableState = m_xSeriesConverter.PeakingGain();
					peakingFilter.Enable.EditableState = m_xSeriesConverter.PeakingEnable();

					//Lowpass			
					lowpassFilter.Frequency.EditableState = m_xSeriesConverter.LowPassFrequency();
					lowpassFilter.Q.EditableState = m_xSeriesConverter.LowPassQ();
					lowpassFilter.Enable.EditableState = m_xSeriesConverter.LowPassEnable();

					// Set the delay
					outputEq.Delay.EditableState = ((double)leg.Delay) / 1000;

					// Set the gain of the equalizer to the LEG fader value
					outputEq.Gain.EditableState = leg.Fader;

					// Set the polarity
					outputEq.Polarity.EditableState = leg.Polarity;

					// The first filter of the output EQ's first layer must be a CustomFIRFilter;
					// the direct cast throws InvalidCastException otherwise.
					CustomFIRFilter customFIRFilter = (CustomFIRFilter)outputEq.Layers[0].Filters[0];
					Fir2CustomFir(leg.Fir, customFIRFilter);

					//3 - Low Cut Filter  (LCF) -  CrossoverFilter
					//Set the HighPass ===========================
					var crossoverHighfir = preOutEq.Layers[0].Filters[1] as CrossoverFilter;
					// The slot is skipped when index 1 is not a crossover filter.
					if(crossoverHighfir is not null)
					{
						// Uses the converter's high-pass frequency only when it is above the
						// minimum: for example 80 > 40 takes 80 Hz with the variable slope and
						// type, while 40 against a minimum of 40 falls back to the grey box filter
						// values.
						bool mandoHp = m_xSeriesConverter.HPFilterFreq > m_xSeriesConverter.MinimumHPFilterFreq;

						// The non-short-circuit & enables the crossover only when both the HPF and
						// the bounded filter as a whole are enabled.
						crossoverHighfir.Enable.EditableState = m_GreyBox.BoundedFilter.Filter.Hpf.Enable & m_GreyBox.BoundedFilter.Filter.Enable;

						if(mandoHp)
						{
							crossoverHighfir.Frequency.EditableState = m_xSeriesConverter.HPFilterFreq;
							crossoverHighfir.Slope.EditableState = m_GreyBox.BoundedFilter.HpfVariable.Slope;
							crossoverHighfir.Alignment.EditableState = getAlignment(m_GreyBox.BoundedFilter.HpfVariable.Type);
						}
						else
						{
							crossoverHighfir.Frequency.EditableState = m_GreyBox.BoundedFilter.Filter.Hpf.Freq;
							crossoverHighfir.Slope.EditableState = m_GreyBox.BoundedFilter.Filter.Hpf.Slope;
							crossoverHighfir.Alignment.EditableState = getAlignment(m_GreyBox.BoundedFilter.Filter.Hpf.Type);
						}
					}

					//Set the LowPass======================================
					var crossoverLowfir = preOutEq.Layers[0].Filters[preOutEq.Layers[0].Filters.Count - 1] as CrossoverFilter;
					if(crossoverLowfir is not null)
					{
						crossoverLowfir.Frequency.EditableState = m_GreyBox.BoundedFilter.Filter.Lpf.Freq;
						crossoverLowfir.Enable.EditableState = m_GreyBox.BoundedFilter.Filter.Lpf.Enable & m_GreyBox.BoundedFilter.Filter.Enable;
						crossoverLowfir.Slope.EditableState = m_GreyBox.BoundedFilter.Filter.Lpf.Slope;
						crossoverLowfir.Alignment.EditableState = getAlignment(m_GreyBox.BoundedFilter.Filter.Lpf.Type);
					}

					//==================================
					GenericFilter2CrossoverFiltersNoBound(leg.XoverFilter, outputEq.Layers[0].Filters);
					//==================================

					EqTenBand2ParametricFilters(leg.TenBandsEq, outputEq.Layers[0].Filters);

					//PeakLimiter and RmsLimiter

					FlexaPeakLimiter mandoPeakLimiter = way.PeakLimiter;
					// The ampMaxVolt value is handed over, but the threshold itself comes from the
					// converter.
					CompressorLimiter2PeakLimiter(leg.CompressorLimiter, mandoPeakLimiter, m_xSeriesConverter.AmpMaxVolt);

					FlexaRmsLimiter mandoRmsLimiter = way.RMSLimiter;
					CompressorLimiter2VmrsLimiter(leg.CompressorLimiter, mandoRmsLimiter, m_xSeriesConverter.AmpMaxVolt);

					//OutputEQ lock
					outputEq.LockingComponent.Lock("LOCK_PASSWORD_PLACEHOLDER");
					// Locking runs after every value for this way has been written, and the same
					// three steps (lock, set read-only, fire) repeat for each of the four blocks.
					outputEq.LockingState.EditableLocking = DalroVio.Entities.Components.LockingType.LockedReadOnly;
					outputEq.LockingState.RequestFireLocking();

					//PreoutEQ lock
					preOutEq.LockingComponent.Lock("LOCK_PASSWORD_PLACEHOLDER");
					preOutEq.LockingState.EditableLocking = DalroVio.Entities.Components.LockingType.LockedReadOnly;
					preOutEq.LockingState.RequestFireLocking();

					//RMS lock
					mandoRmsLimiter.LockingComponent.Lock("LOCK_PASSWORD_PLACEHOLDER");
					mandoRmsLimiter.LockingState.EditableLocking = DalroVio.Entities.Components.LockingType.LockedReadOnly;
					mandoRmsLimiter.LockingState.RequestFireLocking();

					//PEAK lock
					mandoPeakLimiter.LockingComponent.Lock("LOCK_PASSWORD_PLACEHOLDER");
					mandoPeakLimiter.LockingState.EditableLocking = DalroVio.Entities.Components.LockingType.LockedReadOnly;
					mandoPeakLimiter.LockingState.RequestFireLocking();
				}

			}
		}

		/// <summary>
		/// Maps the leg filter type to a crossover alignment; any type not listed gets Butterworth
		/// -3 dB.
		/// </summary>
		private CrossoverFilterAlignment getAlignment(XoverFilterType type)
		{
			switch(type) 
			{
				case XoverFilterType.ButterWorth: return CrossoverFilterAlignment.ButterworthMinus3Db;
				case XoverFilterType.LinkwitzRiley : return CrossoverFilterAlignment.LinkwitzRileyMinus6Db;
				case XoverFilterType.Bessel : return CrossoverFilterAlignment.AlignedPhaseMinus6Db;
				default: return CrossoverFilterAlignment.ButterworthMinus3Db;
			}
		}

		/// <summary>
		/// Sets the VRMS limiter parameters
		/// </summary>
		/// <param name="legCompressorLimiter">The leg's compressor limiter</param>
		/// <param name="vmrsLimiter">The amplifier's vmrs limiter</param>
		/// <param name="ampMaxVolt">The maximum output voltage limit of this amplifier</param>
		private void CompressorLimiter2VmrsLimiter(ComprExc legCompressorLimiter, FlexaRmsLimiter vmrsLimiter, double ampMaxVolt)
		{
			// Only Enable comes from the leg; release, attack and threshold are taken from the
			// converter state loaded at the start of the iteration.
			vmrsLimiter.Enable.EditableState = legCompressorLimiter.Enable;
			vmrsLimiter.ReleaseTime.EditableState = m_xSeriesConverter.VrmsRelease();
			vmrsLimiter.AttackTime.EditableState = m_xSeriesConverter.VrmsAttack();
			vmrsLimiter.Threshold.EditableState = m_xSeriesConverter.VrmsPeakLimiterTreshold();
		}

		/// <summary>
		/// Sets the PEAK limiter parameters
		/// </summary>
		/// <param name="compressorLimiter">The leg's compressor limiter</param>
		/// <param name="peakLimiter">The amplifier's peak limiter</param>
		/// <param name="ampMaxV">The maximum output voltage limit of this amplifier</param>
		private void CompressorLimiter2PeakLimiter(ComprExc compressorLimiter, FlexaPeakLimiter peakLimiter, double ampMaxV)
		{
			peakLimiter.Enable.EditableState = compressorLimiter.Enable;
			peakLimiter.ReleaseTime.EditableState = m_xSeriesConverter.PeakLimiterRelease();
			peakLimiter.AttackTime.EditableState = m_xSeriesConverter.PeakLimiterAttack();
			peakLimiter.Threshold.EditableState = m_xSeriesConverter.PeakLimiterTreshold();
		}

		/// <summary>
		/// Converts the amplifier's peak voltage to RMS dBu and keeps the lower of the reference
		/// threshold plus gain and that limit plus clip margin. For example, 100 V gives 70.71 V
		/// RMS and 39.2 dBu; with a reference sum of 30 and a margin of 0, 30 wins and the result
		/// is 0.775 × 10^1.5 ≈ 24.5 V. DefAmpGain is subtracted and then added back, so it cancels.
		/// </summary>
		private double PeakLimiterThreshold(ComprExc compressorLimiter, double ampMaxV)
		{
			float sum;
			float threshold = (float)DB2DBu(ampMaxV / Math.Sqrt(2));

			if(compressorLimiter.RefThreshold + compressorLimiter.RefAmpGain < threshold + compressorLimiter.ClipMargin)
			{
				sum = compressorLimiter.RefThreshold + compressorLimiter.RefAmpGain - compressorLimiter.DefAmpGain;
			}
			else
			{
				sum = threshold + compressorLimiter.ClipMargin - compressorLimiter.DefAmpGain;
			}

			return DBu2RmsVolt(sum + compressorLimiter.DefAmpGain);
		}

		/// <summary>
		/// Converts from dB to dBu
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private double DB2DBu(double value)
		{
			// Takes an RMS voltage and returns dBu against the 0.775 V reference, rounded to one
			// decimal: 0.775 V gives 0, and 1.55 V gives 6.0.
			return Math.Round(20 * Math.Log10(value / 0.775), 1);
		}

		/// <summary>
		/// Converts from dBu to RmsVolt
		/// </summary>
		/// <param name="value">The dBu value</param>
		/// <returns></returns>
		private double DBu2RmsVolt(double value)
		{
			// The inverse of DB2DBu, without rounding: 0 dBu gives 0.775 V and 6 dBu about 1.546
			// V.
			return 0.775 * Math.Pow(10, value / 20);
		}

		/// <summary>
		/// Converts milliseconds to seconds with a floor: 20 gives 0.02, while 0.5 gives 0.0005,
		/// which is at most 0.001, so 0.001 is returned.
		/// </summary>
		private double Ms2S(double value, double minRes = 0.001)
		{
			if(value / 1000 <= minRes)
			{
				return minRes;
			}
			else
			{
				return value / 1000;
			}
		}

		/// <summary>
		/// The first crossover in the list takes the high pass and the last takes the low pass.
		/// With only one crossover, both calls write it and the low-pass values remain; with none,
		/// First throws.
		/// </summary>
		private void GenericFilter2CrossoverFilters(GenericFilter boundedFilter, GenericFilter xOverFilter, IList<Filter> parametricFilters)
		{
			//sets high pass
			//Assign to be returned
			CrossoverFilter peqDestination = (CrossoverFilter)parametricFilters.First(filter => filter is CrossoverFilter);
			GenericFilter2CrossoverFilter(boundedFilter, xOverFilter, peqDestination, true);

			//set low Pass
			//Assign to be returned
			peqDestination = (CrossoverFilter)parametricFilters.Last(filter => filter is CrossoverFilter);
			GenericFilter2CrossoverFilter(boundedFilter, xOverFilter, peqDestination, false);
		}

		/// <summary>
		/// Same first/last crossover choice as GenericFilter2CrossoverFilters, but uses only the
		/// leg's crossover with no bounding filter.
		/// </summary>
		private void GenericFilter2CrossoverFiltersNoBound(GenericFilter xOverFilter, IList<IFilter> parametricFilters)
		{
			//sets high pass
			//Assign to be returned
			CrossoverFilter peqDestination = (CrossoverFilter)parametricFilters.First(filter => filter is CrossoverFilter);
			GenericFilter2CrossoverFilterNoBound(xOverFilter, peqDestination, true);

			//set low Pass
			//Assign to be returned
			peqDestination = (CrossoverFilter)parametricFilters.Last(filter => filter is CrossoverFilter);
			GenericFilter2CrossoverFilterNoBound(xOverFilter, peqDestination, false);
		}

		private void GenericFilter2CrossoverFilter(GenericFilter bounded, GenericFilter xOver, CrossoverFilter xOverFilter, bool isHighPass)
		{
			BoundaryAllowable mainFilters = isHighPass ? xOver.Hpf : xOver.Lpf;
			bool statusAll = xOver.Enable && mainFilters.Enable;

			BoundaryAllowable boundedFilts = isHighPass ? bounded.Hpf : bounded.Lpf;
			bool boundStatus = bounded.Enable && boundedFilts.Enable;

			if(statusAll && boundStatus)
			{
				// When both are enabled, the narrower band wins: a leg high pass of 60 Hz against
				// a bound of 80 Hz takes 80, and a leg low pass of 5000 Hz against a bound of 4000
				// Hz takes 4000.
				mainFilters = isHighPass ? (mainFilters.Freq > boundedFilts.Freq ? mainFilters : boundedFilts) : (mainFilters.Freq < boundedFilts.Freq ? mainFilters : boundedFilts);
			}
			else if(boundStatus)
			{
				// If only the bound is enabled it replaces the leg filter; otherwise the leg
				// filter is used as is, even when disabled.
				mainFilters = boundedFilts;
			}

			xOverFilter.Enable.EditableState = mainFilters.Enable;
			// A type not listed leaves the alignment at its previous value.
			switch(mainFilters.Type)
			{
				case XoverFilterType.ButterWorth:
					xOverFilter.Alignment.EditableState = CrossoverFilterAlignment.ButterworthMinus3Db;
					break;
				case XoverFilterType.LinkwitzRiley:
					xOverFilter.Alignment.EditableState = CrossoverFilterAlignment.LinkwitzRileyMinus6Db;
					break;
				case XoverFilterType.Bessel:
					xOverFilter.Alignment.EditableState = CrossoverFilterAlignment.AlignedPhaseMinus6Db;
					break;
			}
			xOverFilter.Frequency.EditableState = mainFilters.Freq;
			xOverFilter.Slope.EditableState = mainFilters.Slope;

		}

		private void GenericFilter2CrossoverFilterNoBound(GenericFilter xOverLegFilter, CrossoverFilter xOverFilter, bool isHighPass)
		{
			BoundaryAllowable mainFilters = isHighPass ? xOverLegFilter.Hpf : xOverLegFilter.Lpf;
			bool statusAll = xOverLegFilter.Enable && mainFilters.Enable;
			// Both the whole leg crossover and this side must be enabled for the slot to be on.
			xOverFilter.Enable.EditableState = statusAll;

			switch(mainFilters.Type)
			{
				case XoverFilterType.ButterWorth:
					xOverFilter.Alignment.EditableState = CrossoverFilterAlignment.ButterworthMinus3Db;
					break;
				case XoverFilterType.LinkwitzRiley:
					xOverFilter.Alignment.EditableState = CrossoverFilterAlignment.LinkwitzRileyMinus6Db;
					break;
				case XoverFilterType.Bessel:
					xOverFilter.Alignment.EditableState = CrossoverFilterAlignment.AlignedPhaseMinus6Db;
					break;
			}
			xOverFilter.Frequency.EditableState = mainFilters.Freq;
			xOverFilter.Slope.EditableState = mainFilters.Slope;
		}

		private void Fir2CustomFir(FIR fir, CustomFIRFilter customFir)
		{
			// Copies up to Points taps into a zero-filled 2048-tap buffer. When Points exceeds
			// Coefs, the rest comes from ExpandedCoefs starting at its index 0: Points 1024 with
			// 512 Coefs takes 512 from each. Points above 2048, or ExpandedCoefs shorter than the
			// remainder, make CopyTo throw.
			int points = (int)fir.Points;
			bool expanded = false;
			if(fir.Points > fir.Coefs.Length)
			{
				points = fir.Coefs.Length;
				expanded = true;
			}

			var temp = Enumerable.Repeat<double>(0, 2048).ToArray();
			Array.ConvertAll(fir.Coefs, c => (double)c).CopyTo(0, temp, 0, points);

			if(expanded)
			{
				Array.ConvertAll(fir.ExpandedCoefs, c => (double)c).CopyTo(0, temp, points, (int)fir.Points - points);
			}

			customFir.Taps.EditableState = temp.AsEnumerable();
			// The sample rate is always set to 48 kHz, whatever the source FIR held.
			customFir.SampleRate.EditableState = SamplingRate.FS_48000;
			customFir.Enable.EditableState = fir.Enable;
		}

		private void EqTenBand2ParametricFilters(EqTenBand eqTenBand, IList<IFilter> parametricFilters)
		{
			// Starts at the first parametric filter and walks forward one index per parametric
			// filter counted, so these filters must sit next to each other or the cast throws. The
			// walk writes band i into the i-th filter and disables filters beyond the band count:
			// 12 filters with 10 bands leaves the last 2 off.
			ParametricFilter highPass = (ParametricFilter)parametricFilters.First(filter => filter is ParametricFilter);
			int firstIndex = parametricFilters.IndexOf(highPass);
			int count = parametricFilters.Count(filter => filter is ParametricFilter);
			for(int i = 0; i < count; i++)
			{
				highPass = (ParametricFilter)parametricFilters[firstIndex];
				if(i < eqTenBand.TenBands.Length)
				{
					EqBand2ParametricFilter(eqTenBand.TenBands[i], highPass, eqTenBand.Enable);
				}
				else
				{
					highPass.Enable.EditableState = false;
				}
				firstIndex++;
			}
		}

		private void EqBand2ParametricFilter(EqBand eqBand, ParametricFilter parametricFilter, bool eqTenBandEnable)
		{
			// Converts dB to linear: 6 dB gives about 1.995, and -6 dB about 0.501.
			double linearGain = Math.Pow(10, eqBand.Gain / 20);

			parametricFilter.Enable.EditableState = eqBand.Enable & eqTenBandEnable;
			parametricFilter.Q.EditableState = GetQFromPellaraQ(linearGain, eqBand.Q);
			parametricFilter.Gain.EditableState = eqBand.Gain;
			parametricFilter.Frequency.EditableState = eqBand.Freq;
			// Slope is reset to its default first, so that only the Linkwitz and parametric shelf
			// cases below override it.
			parametricFilter.Slope.EditableState = parametricFilter.Slope.StateDetails.Default;

			switch(eqBand.Type)
			{
				case EqBandFilterType.HighShelf:
					parametricFilter.Type.EditableState = ParametricFilterType.HighShelf;
					break;
				case EqBandFilterType.LowShelf:
					parametricFilter.Type.EditableState = ParametricFilterType.LowShelf;
					break;
				case EqBandFilterType.Peaking:
					parametricFilter.Type.EditableState = ParametricFilterType.PeakingEQ;
					break;
				case EqBandFilterType.Linkwitz1:
					parametricFilter.Type.EditableState = ParametricFilterType.Linkwitz1;
					parametricFilter.Slope.EditableState = 6;
					// Shifts the frequency by the square root of linear gain: 1000 Hz at 6 dB
					// becomes about 708 Hz here, and about 1413 Hz for Linkwitz2.
					parametricFilter.Frequency.EditableState = eqBand.Freq / Math.Sqrt(linearGain);
					break;
				case EqBandFilterType.Linkwitz2:
					parametricFilter.Type.EditableState = ParametricFilterType.Linkwitz2;
					parametricFilter.Slope.EditableState = 6;
					parametricFilter.Frequency.EditableState = eqBand.Freq * Math.Sqrt(linearGain);
					break;
				case EqBandFilterType.ParametricHighShelf:
					parametricFilter.Type.EditableState = ParametricFilterType.Linkwitz1;
					// Slope is 14.4 when the gain magnitude is at most 13 dB and 13.8 above that;
					// the frequency moves by the fourth root of linear gain, so 1000 Hz at 6 dB
					// becomes about 841 Hz (multiplied to about 1189 Hz for the low shelf).
					parametricFilter.Slope.EditableState = Math.Abs(eqBand.Gain) <= 13 ? 14.4 : 13.8;
					parametricFilter.Frequency.EditableState = eqBand.Freq / Math.Pow(linearGain, 0.25);
					break;
				case EqBandFilterType.ParametricLowShelf:
					parametricFilter.Type.EditableState = ParametricFilterType.Linkwitz2;
					parametricFilter.Slope.EditableState = Math.Abs(eqBand.Gain) <= 13 ? 14.4 : 13.8;
					parametricFilter.Frequency.EditableState = eqBand.Freq * Math.Pow(linearGain, 0.25);
					break;
			}
		}

		/// <summary>
		/// Scales the source Q by alpha / sqrt(linearGain). Between 0.5 and 2 the factor is 1, so Q
		/// passes through unchanged. At +12 dB (gain 3.981) alpha is 1.070 and the factor 0.536; at
		/// -12 dB (gain 0.251) alpha is 0.269 and the factor is again about 0.536. Both outer roots
		/// stay positive in their own ranges.
		/// </summary>
		private double GetQFromPellaraQ(double linearGain, double pellaraQ)
		{
			double alpha;
			if(linearGain > 2)
			{
				alpha = linearGain / Math.Pow(linearGain * linearGain - 2, 0.5);
			}
			else if(linearGain > 0.5)
			{
				alpha = Math.Pow(linearGain, 0.5);
			}
			else
			{
				alpha = linearGain / Math.Pow((1 - 2 * linearGain * linearGain), 0.5);
			}
			return pellaraQ * alpha / Math.Pow(linearGain, 0.5);
		}

	}
}
