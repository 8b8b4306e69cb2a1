/*
 * Wraps a native DSP library for parametric EQ filters, and converts between filter parameters and
 * a two-dimensional pivot point whose X is a frequency and whose Y is a level. GetCoefficients
 * asks the library for a coefficient array for one filter. ComputeOutputSamples feeds that array
 * back to the library to get magnitude in decibels and phase in degrees for one input value.
 * TryGetPivotFromParams and TryGetParamsFromPivot are paired forward and inverse mappings, and
 * IsPivotTypeSupported reports which pivot types suit each filter type. The coercer singletons and
 * Coerce* methods round values and snap them into the ranges declared by the constants.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Xml.Serialization;

using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Graphics;
using Point = System.Windows.Point;

namespace DalroVio.Audio.Common.Filters
{
	public static class Parametric
	{
		/// <summary>
		/// Equal to Double.MaxValue, the largest finite double.
		/// </summary>
		public const double INFINITE = 1.7976931348623157E+308;

		/// <summary>
		/// CoerceFrequency keeps frequencies in this range; the constant 20 for MIN_FREQUENCY is
		/// also used as the factor in the low/high-pass pivot level 20·log10(q).
		/// </summary>
		public const double MAX_FREQUENCY = 20000d;
		public const double MIN_FREQUENCY = 20d;

		/// <summary>
		/// Both bounds also appear in the shelving pivot formulas as MAX_SLOPE + MIN_SLOPE = 1.5,
		/// so changing either one moves the shelving pivots.
		/// </summary>
		public const double MAX_SLOPE = 1.25;
		public const double MIN_SLOPE = 0.25;

		public const double MAX_Q = 30d;
		public const double MIN_Q = 0.1;

		public const double MAX_GAIN = 15d;
		public const double MIN_GAIN = -15d;

		/// <summary>
		/// All three extern declarations below bind to this native library by exact entry-point
		/// name.
		/// </summary>
		private const string DLL_NAME = "kdspdll.dll";

		#region External

		/// <summary>
		/// Returns how many doubles GetCoefficients will write for the same arguments, so it must
		/// be called first to size the buffer.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "EQ_FreqRespCoefsNum", ExactSpelling = true)]
		[SuppressUnmanagedCodeSecurity]
		static extern int GetCoefficientsCount(int definition, double frequency, double gain, double q, int type);

		/// <summary>
		/// Fills the caller-allocated array, which must be at least as long as the count returned
		/// for identical arguments.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "EQ_FreqRespCoefs", ExactSpelling = true)]
		[SuppressUnmanagedCodeSecurity]
		static extern void GetCoefficients(int definition, double frequency, double gain, double q, int type, double[] coefficients);

		/// <summary>
		/// Returns raw magnitude and phase for one input value from a coefficient array;
		/// ComputeOutputSamples converts these to decibels and degrees.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "EQ_RespMagPhaseFromCoefs", ExactSpelling = true)]
		[SuppressUnmanagedCodeSecurity]
		static extern void GetOutputSamples(double[] coefficients, double input, out double magnitude, out double phase);

		#endregion

		#region Instancer

		/// <summary>
		/// Holds one shared instance of each inner coercer, so every read of the public coercer
		/// properties returns the same object.
		/// </summary>
		static class Instancer
		{
			internal readonly static DoubleChangeableValueCoercer _FrequencyCoercer = new InnerFrequencyCoercer();
			internal readonly static DoubleChangeableValueCoercer _SlopeCoercer = new InnerSlopeCoercer();
			internal readonly static DoubleChangeableValueCoercer _GainCoercer = new InnerGainCoercer();
			internal readonly static DoubleChangeableValueCoercer _QCoercer = new InnerQCoercer();
		}

		#endregion

		#region FrequencyCoercer

		public static DoubleChangeableValueCoercer FrequencyCoercer
		{
			get
			{
				return Instancer._FrequencyCoercer;
			}
		}

		#endregion

		#region InnerFrequencyCoercer

		/// <summary>
		/// Passes the same 20–20000 range to the base as MIN_FREQUENCY/MAX_FREQUENCY, and delegates
		/// to CoerceFrequency so the declared range and the coercion agree.
		/// </summary>
		class InnerFrequencyCoercer : DoubleChangeableValueCoercer
		{
			public InnerFrequencyCoercer() : base(20d, 20000d, 1d, 10d) { }

			public override double Coerce(double value, object parameter)
			{
				return CoerceFrequency(value);
			}
		}

		#endregion

		#region SlopeCoercer

		public static DoubleChangeableValueCoercer SlopeCoercer
		{
			get
			{
				return Instancer._SlopeCoercer;
			}
		}

		#endregion

		#region InnerSlopeCoercer

		/// <summary>
		/// Range 0.25–1.25 as in the slope constants; coercion rounds to two decimals through
		/// CoerceSlope.
		/// </summary>
		class InnerSlopeCoercer : DoubleChangeableValueCoercer
		{
			public InnerSlopeCoercer() : base(0.25d, 1.25d, 0.01, 0.1) { }

			public override double Coerce(double value, object parameter)
			{
				return CoerceSlope(value);
			}
		}

		#endregion

		#region GainCoercer

		public static DoubleChangeableValueCoercer GainCoercer
		{
			get
			{
				return Instancer._GainCoercer;
			}
		}

		#endregion

		#region InnerGainCoercer

		/// <summary>
		/// Range ±15 as in the gain constants; coercion rounds to one decimal through CoerceGain.
		/// </summary>
		class InnerGainCoercer : DoubleChangeableValueCoercer
		{
			public InnerGainCoercer() : base(-15d, 15d, 0.1, 1d) { }

			public override double Coerce(double value, object parameter)
			{
				return CoerceGain(value);
			}
		}

		#endregion

		#region QCoercer

		public static DoubleChangeableValueCoercer QCoercer
		{
			get
			{
				return Instancer._QCoercer;
			}
		}

		#endregion

		#region InnerQCoercer

		class InnerQCoercer : DoubleChangeableValueCoercer
		{
			public InnerQCoercer() : base(0.1d, 30d, 0.1, 1d) { }

			public override double Coerce(double value, object parameter)
			{
				// Uses the fixed range 0.1–30 with one decimal and ignores the parameter argument.
				return CoerceQ(value, MIN_Q, MAX_Q, 1);
			}
		}

		#endregion

		#region CustomQCoercer

		/// <summary>
		/// Unlike the shared Q coercer, the range comes from the caller and values round to two
		/// decimals; for example, with range 0.5–4, 2.3449 becomes 2.34 and 5 becomes 4.
		/// </summary>
		public class CustomQCoercer : DoubleChangeableValueCoercer
		{
			public CustomQCoercer(double minimum, double maximum) : base(minimum, maximum, 0.01, 1d) { }

			public override double Coerce(double value, object parameter)
			{
				return CoerceQ(value, Minimum, Maximum, 2);
			}
		}

		#endregion

		#region GetCoefficients

		public static double[] GetCoefficients(ParametricFilterType type, double frequency, double gain, double q, double slope)
		{
			// Uses the DEF_20 definition when the caller gives none.
			return GetCoefficients(FiltersDefinition.DEF_20, type, frequency, gain, q, slope);
		}

		public static double[] GetCoefficients(FiltersDefinition definition, ParametricFilterType type, double frequency, double gain, double q, double slope)
		{
			// Both enums are narrowed to short here and widened to int at the native call.
			var definitionPure = (short)definition;
			var typePure = (short)type;
			// Only the plain HighShelving and LowShelving types send slope in the q slot; the
			// numbered shelving variants and all other types send q.
			var finalQ = type == ParametricFilterType.HighShelving || type == ParametricFilterType.LowShelving ? slope : q;
			// Two-step native protocol: get the size, allocate, then fill, with identical
			// arguments so the buffer length matches what the library writes.
			var coefficients = new double[GetCoefficientsCount(definitionPure, frequency, gain, finalQ, typePure)];
			GetCoefficients(definitionPure, frequency, gain, finalQ, typePure, coefficients);

			return coefficients;
		}

		#endregion

		#region ComputeOutputSamples

		public static void ComputeOutputSamples(double[] coefficients, double input, out double magnitude, out double phase)
		{
			GetOutputSamples(coefficients, input, out magnitude, out phase);
			// Magnitude is converted to decibels by Common.ConvertToDecibels before the infinity
			// checks.
			magnitude = Common.ConvertToDecibels(magnitude);

			// An infinite decibel result is pinned to ±10000 so callers receive a finite number
			// instead of infinity.
			if (Double.IsPositiveInfinity(magnitude))
				magnitude = 10000d;
			else if (Double.IsNegativeInfinity(magnitude))
				magnitude = -10000d;

			phase = Common.ConvertToDegrees(phase);
		}

		#endregion

		#region TryGetPivotFromParams

		/// <summary>
		/// Free pivots carry both frequency and level, Horizontal pivots carry frequency with Y 0,
		/// and Vertical pivots carry level with X 0; an unsupported combination yields false and
		/// (0,0).
		/// </summary>
		public static Boolean TryGetPivotFromParams(PivotType pivotType, ParametricFilterType type, Double frequency, Double q, Double gain, Double slope, out Point pivot)
		{
			switch (type)
			{
				case ParametricFilterType.AllPass:
					switch (pivotType)
					{
						case PivotType.Free:
							pivot = new Point(frequency, 0d);
							break;
						case PivotType.Horizontal:
							pivot = new Point(frequency, 0d);
							break;
						// Upper band edge; for f=1000 and q=1 this gives 500·(1+√5) ≈ 1618, and
						// Special2 gives ≈ 618, so the two edges multiply to f² and differ by f/q.
						case PivotType.Special1:
							// frequency / (2 * q) * (1 + sqrt(1 + 4 * q ^ 2))
							var den1 = 4 * q * q;
							var den2 = 2 * q;
							var frequency1 = frequency / den2 * (1 + Math.Sqrt(1 + den1));

							pivot = new Point(frequency1, 0d);
							break;
						case PivotType.Special2:
							// 2 * q * frequency / (1 + sqrt(1 + 4 * q ^ 2))
							var den3 = 4 * q * q;
							var den4 = 1 + Math.Sqrt(1 + den3);
							var den5 = 2 * q;
							var frequency2 = den5 * frequency / den4;

							pivot = new Point(frequency2, 0d);
							break;
						default:
							pivot = default(Point);
							return false;
					}

					return true;

				case ParametricFilterType.BandStop:
					switch (pivotType)
					{
						case PivotType.Free:
							pivot = new Point(frequency, 0d);
							break;
						case PivotType.Horizontal:
							pivot = new Point(frequency, 0d);
							break;
						case PivotType.Special1:
							// frequency / (2 * q) * (1 + sqrt(1 + 4 * q ^ 2))
							var den1 = 4 * q * q;
							var den2 = 2 * q;
							var frequency1 = frequency / den2 * (1 + Math.Sqrt(1 + den1));

							// Band-stop edge pivots sit at Y = -3 instead of 0.
							pivot = new Point(frequency1, -3);
							break;
						case PivotType.Special2:
							// 2 * q * frequency / (1 + sqrt(1 + 4 * q ^ 2))
							var den3 = 4 * q * q;
							var den4 = 1 + Math.Sqrt(1 + den3);
							var den5 = 2 * q;
							var frequency2 = den5 * frequency / den4;

							pivot = new Point(frequency2, -3);
							break;
						default:
							pivot = default(Point);
							return false;
					}

					return true;

				case ParametricFilterType.HighShelving6:
				case ParametricFilterType.HighShelving12:
				case ParametricFilterType.HighShelving3:
				case ParametricFilterType.HighShelving9:
				case ParametricFilterType.HighShelving15:
				case ParametricFilterType.HighShelving:
					switch (pivotType)
					{
						case PivotType.Free:
							// The level is half the gain, so a 12 dB shelf puts the pivot at 6.
							pivot = new Point(frequency, gain * 0.5);
							break;
						case PivotType.Horizontal:
							pivot = new Point(frequency, 0d);
							break;
						case PivotType.Vertical:
							pivot = new Point(0d, gain * 0.5);
							break;
						case PivotType.Special1:
							// X = 5f·(1.5 − slope), so slope 1.25 gives 1.25f and slope 0.25 gives
							// 6.25f; Y is three quarters of the gain.
							pivot = new Point(frequency * 5 * (MAX_SLOPE - slope + MIN_SLOPE), gain * 0.75);
							break;
						case PivotType.Special2:
							// The mirror of Special1 divides instead: slope 1.25 gives f/1.25 =
							// 0.8f, and Y is gain·0.25.
							var den = 5d * (MAX_SLOPE - slope + MIN_SLOPE);
							pivot = new Point(frequency / den, gain * MIN_SLOPE);
							break;
						default:
							pivot = default(Point);
							return false;
					}

					return true;

				case ParametricFilterType.LowShelving6:
				case ParametricFilterType.LowShelving12:
				case ParametricFilterType.LowShelving3:
				case ParametricFilterType.LowShelving9:
				case ParametricFilterType.LowShelving15:
				case ParametricFilterType.LowShelving:
					switch (pivotType)
					{
						case PivotType.Free:
							pivot = new Point(frequency, gain * 0.5);
							break;
						case PivotType.Horizontal:
							pivot = new Point(frequency, 0d);
							break;
						case PivotType.Vertical:
							pivot = new Point(0d, gain * 0.5);
							break;
						case PivotType.Special1:
							// Low shelving swaps the two levels relative to high shelving:
							// Special1 sits at a quarter of the gain and Special2 at three
							// quarters.
							pivot = new Point(frequency * 5 * (MAX_SLOPE - slope + MIN_SLOPE), gain * MIN_SLOPE);
							break;
						case PivotType.Special2:
							var den = 5d * (MAX_SLOPE - slope + MIN_SLOPE);
							pivot = new Point(frequency / den, gain * 0.75);
							break;
						default:
							pivot = default(Point);
							return false;
					}

					return true;

				case ParametricFilterType.LowPass:
				case ParametricFilterType.HighPass:
					switch (pivotType)
					{
						case PivotType.Free:
							// The level is 20·log10(q): q=10 gives 20, q=1 gives 0, and q below 1
							// gives a negative level; q ≤ 0 makes Log10 return -∞ or NaN.
							pivot = new Point(frequency, MIN_FREQUENCY * Math.Log10(q));
							break;
						case PivotType.Horizontal:
							pivot = new Point(frequency, 0d);
							break;
						case PivotType.Vertical:
							pivot = new Point(0d, MIN_FREQUENCY * Math.Log10(q));
							break;
						default:
							pivot = default(Point);
							return false;
					}

					return true;

				case ParametricFilterType.BandPass:
				case ParametricFilterType.Peaking:

					double special_gain = 0;

					switch (pivotType)
					{
						case PivotType.Free:
							pivot = new Point(frequency, gain);
							break;
						case PivotType.Horizontal:
							pivot = new Point(frequency, 0d);
							break;
						case PivotType.Vertical:
							pivot = new Point(0d, gain);
							break;
						case PivotType.Special1:

							// A band-pass edge sits 3 below the gain and a peaking edge at half
							// the gain; for gain 12 these are 9 and 6.
							special_gain = type == ParametricFilterType.BandPass ? gain - 3 : gain / 2;

							// frequency / (2 * q) * (1 + sqrt(1 + 4 * q ^ 2))
							var den1 = 4 * q * q;
							var den2 = 2 * q;
							var frequency1 = frequency / den2 * (1 + Math.Sqrt(1 + den1));

							pivot = new Point(frequency1, special_gain);
							break;
						case PivotType.Special2:

							special_gain = type == ParametricFilterType.BandPass ? gain - 3 : gain / 2;

							// 2 * q * frequency / (1 + sqrt(1 + 4 * q ^ 2))
							var den3 = 4 * q * q;
							var den4 = 1 + Math.Sqrt(1 + den3);
							var den5 = 2 * q;
							var frequency2 = den5 * frequency / den4;

							pivot = new Point(frequency2, special_gain);
							break;
						default:
							pivot = default(Point);
							return false;
					}

					return true;
			}

			// Reached for filter types that no case above lists.
			pivot = default(Point);

			return false;
		}

		#endregion

		#region TryGetParamsFromPivot

		/// <summary>
		/// Inverse of TryGetPivotFromParams; the parameters are ref, so only the values the pivot
		/// type controls are overwritten and the rest keep their inputs. Special pivots read the
		/// current frequency, so that value must already be set.
		/// </summary>
		public static Boolean TryGetParamsFromPivot(PivotType pivotType, ParametricFilterType type, Point pivot, ref Double frequency, ref Double q, ref Double gain, ref Double slope)
		{
			switch (type)
			{
				case ParametricFilterType.AllPass:
					switch (pivotType)
					{
						case PivotType.Free:
							frequency = pivot.X;
							break;
						case PivotType.Horizontal:
							frequency = pivot.X;
							break;
						case PivotType.Special1:
							// Recovers q from an upper edge: X=1618, f=1000 gives 1618000/1617924
							// ≈ 1.0. X equal to f divides by zero, and X below f gives a negative
							// q, which CoerceQ turns into its maximum.
							q = pivot.X * frequency / (pivot.X * pivot.X - frequency * frequency);
							break;
						case PivotType.Special2:
							// Lower-edge mirror: X=618, f=1000 gives 618000/618076 ≈ 1.0.
							q = pivot.X * frequency / (frequency * frequency - pivot.X * pivot.X);
							break;
						default:
							return false;
					}

					return true;

				case ParametricFilterType.BandStop:
					switch (pivotType)
					{
						case PivotType.Free:
							frequency = pivot.X;
							break;
						case PivotType.Horizontal:
							frequency = pivot.X;
							break;
						case PivotType.Special1:
							q = pivot.X * frequency / (pivot.X * pivot.X - frequency * frequency);
							break;
						case PivotType.Special2:
							q = pivot.X * frequency / (frequency * frequency - pivot.X * pivot.X);
							break;
						default:
							return false;
					}

					return true;

				case ParametricFilterType.LowShelving6:
				case ParametricFilterType.HighShelving6:
				case ParametricFilterType.LowShelving12:
				case ParametricFilterType.HighShelving12:
				case ParametricFilterType.LowShelving3:
				case ParametricFilterType.HighShelving3:
				case ParametricFilterType.LowShelving9:
				case ParametricFilterType.HighShelving9:
				case ParametricFilterType.LowShelving15:
				case ParametricFilterType.HighShelving15:
				case ParametricFilterType.LowShelving:
				case ParametricFilterType.HighShelving:
					switch (pivotType)
					{
						case PivotType.Free:
							frequency = pivot.X;
							// Doubling undoes the halving in TryGetPivotFromParams, so a pivot at
							// 6 gives gain 12.
							gain = pivot.Y * 2;
							break;
						case PivotType.Horizontal:
							frequency = pivot.X;
							break;
						case PivotType.Vertical:
							gain = pivot.Y * 2;
							break;
						case PivotType.Special1:
							// Inverts X = 5f·(1.5 − slope): X=1.25f gives 1.25 and X=6.25f gives
							// 0.25; results outside the range are left for CoerceSlope.
							slope = MAX_SLOPE - (0.2 * pivot.X) / frequency + MIN_SLOPE;
							break;
						case PivotType.Special2:
							// X=0.8f gives den 1.25 and slope 1.5 − 0.25 = 1.25.
							var den = frequency / pivot.X;
							slope = MAX_SLOPE - 0.2 * den + MIN_SLOPE;
							break;
						default:
							return false;
					}

					return true;

				case ParametricFilterType.LowPass:
				case ParametricFilterType.HighPass:
					switch (pivotType)
					{
						case PivotType.Free:
							frequency = pivot.X;
							// Inverts the 20·log10(q) level: Y=20 gives q=10 and Y=0 gives q=1.
							q = Math.Pow(10, pivot.Y / MIN_FREQUENCY);
							break;
						case PivotType.Horizontal:
							frequency = pivot.X;
							break;
						case PivotType.Vertical:
							q = Math.Pow(10, pivot.Y / MIN_FREQUENCY);
							break;
						default:
							return false;
					}

					return true;

				case ParametricFilterType.Peaking:
				case ParametricFilterType.BandPass:
					switch (pivotType)
					{
						case PivotType.Free:
							frequency = pivot.X;
							gain = pivot.Y;
							break;
						case PivotType.Horizontal:
							frequency = pivot.X;
							break;
						case PivotType.Vertical:
							gain = pivot.Y;
							break;
						case PivotType.Special1:
							// Same edge-to-q formulas as AllPass and BandStop; the level plays no
							// part.
							q = pivot.X * frequency / (pivot.X * pivot.X - frequency * frequency);
							break;
						case PivotType.Special2:
							q = pivot.X * frequency / (frequency * frequency - pivot.X * pivot.X);
							break;
						default:
							return false;
					}

					return true;
			}

			return false;
		}

		#endregion

		#region IsPivotTypeSupported

		/// <summary>
		/// Shelving, peaking and band-pass filters accept every pivot type; band-stop and all-pass
		/// accept only Free and the two special types; any other filter type returns false.
		/// </summary>
		public static Boolean IsPivotTypeSupported(ParametricFilterType filterType, PivotType pivotType)
		{
			switch (filterType)
			{
				case ParametricFilterType.BandStop:
				case ParametricFilterType.AllPass:
					return pivotType == PivotType.Free || pivotType == PivotType.Special1 || pivotType == PivotType.Special2;
				case ParametricFilterType.HighShelving6:
				case ParametricFilterType.LowShelving6:
				case ParametricFilterType.HighShelving12:
				case ParametricFilterType.LowShelving12:
				case ParametricFilterType.HighShelving3:
				case ParametricFilterType.LowShelving3:
				case ParametricFilterType.HighShelving9:
				case ParametricFilterType.LowShelving9:
				case ParametricFilterType.HighShelving15:
				case ParametricFilterType.LowShelving15:
				case ParametricFilterType.HighShelving:
				case ParametricFilterType.LowShelving:
					return true;
				case ParametricFilterType.HighPass:
				case ParametricFilterType.LowPass:
					// Low- and high-pass filters accept Free, None and Vertical.
					return pivotType == PivotType.Free || pivotType == PivotType.None || pivotType == PivotType.Vertical;
				case ParametricFilterType.Peaking:
				case ParametricFilterType.BandPass:
					return true;
			}

			return false;
		}

		#endregion

		#region Coercions

		public static Double CoerceFrequency(Double frequency)
		{
			// The value is first passed through Common.CoerceFrequency, then clamped to 20–20000
			// and rounded to whole hertz; Math.Round rounds halves to even, so 1000.5 becomes
			// 1000.
			return Math.Round(Common.CoerceFrequency(frequency).Clamp(MIN_FREQUENCY, MAX_FREQUENCY));
		}

		public static Double CoerceQ(Double q, Double minimum = MIN_Q, Double maximum = MAX_Q, int decimals = 1)
		{
			// A negative q maps to the maximum, so -2 gives 30 with the default bounds; zero is
			// not negative and goes on to rounding and clamping, where it ends at the minimum.
			if (q < 0)
				return maximum;

			return q.Round(decimals).Clamp(minimum, maximum);
		}

		public static Double CoerceGain(Double gain)
		{
			// Rounds to one decimal and clamps to ±15; for example, 17.26 becomes 15.
			return gain.Round(1).Clamp(MIN_GAIN, MAX_GAIN);
		}

		public static Double CoerceSlope(Double slope)
		{
			// Rounds to two decimals and clamps to 0.25–1.25.
			return slope.Round(2).Clamp(MIN_SLOPE, MAX_SLOPE);
		}

		#endregion
	}
}
