using System;

namespace DalroVio.Generic
{
	/// <summary>
	/// Coerces a double onto the grid of <see cref="ChangeableValueCoercer{T}.SmallChange" /> steps
	/// and then into the range. <see cref="Precision" /> is the number of decimals of the small
	/// change, used to drop the binary noise the snapping leaves (0.1 * 3 gives 0.3, not
	/// 0.30000000000000004).
	/// </summary>
	public class DoubleChangeableValueCoercer : ChangeableValueCoercer<double>
	{
		private const int MAX_PRECISION = 15;

		public int Precision { get; }

		public DoubleChangeableValueCoercer(double minimum, double maximum, double smallChange, double largeChange)
			: base(minimum, maximum, smallChange, largeChange)
		{
			Precision = GetPrecision(smallChange);
		}

		public override double Coerce(double value, object parameter)
		{
			return CoerceMinMax(Coerce(value, SmallChange, Precision));
		}

		/// <summary>
		/// Rounds <paramref name="value" /> to the nearest multiple of <paramref name="step" />; a
		/// step that is zero, negative or not a number leaves the value unchanged.
		/// </summary>
		public static double Coerce(double value, double step)
		{
			return Coerce(value, step, GetPrecision(step));
		}

		/// <summary>
		/// Rounds <paramref name="value" /> to the nearest multiple of <paramref name="step" />, then
		/// to <paramref name="precision" /> decimals.
		/// </summary>
		public static double Coerce(double value, double step, int precision)
		{
			if (double.IsNaN(value) || double.IsInfinity(value) || !(step > 0) || double.IsInfinity(step))
			{
				return value;
			}

			var snapped = Math.Round(value / step, MidpointRounding.AwayFromZero) * step;

			return Math.Round(snapped, Math.Clamp(precision, 0, MAX_PRECISION), MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Returns the number of decimals needed to write <paramref name="step" />, e.g. 2 for 0.25.
		/// </summary>
		public static int GetPrecision(double step)
		{
			if (double.IsNaN(step) || double.IsInfinity(step))
			{
				return MAX_PRECISION;
			}

			var precision = 0;
			var scaled = Math.Abs(step);

			while (precision < MAX_PRECISION && Math.Abs(scaled - Math.Round(scaled)) > 1e-9 * Math.Max(1, scaled))
			{
				scaled *= 10;
				precision++;
			}

			return precision;
		}
	}
}
