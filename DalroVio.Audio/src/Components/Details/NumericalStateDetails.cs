using System;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Components.Details
{
	/// <summary>
	/// Details of a numerical state: a default value within [Minimum, Maximum] (incoming values are
	/// coerced into it) and the unit the value is measured in.
	/// </summary>
	public class NumericalStateDetails : StateDetails<double>, DalroVio.Entities.Components.Generic.IRangedStateDetails<double>, DalroVio.Entities.Components.Generic.IMeasurableStateDetails
	{
		public NumericalStateDetails(NumericalStateDescriptor descriptor, double defaultValue, double minimum, double maximum, UnitMeasure unitMeasure)
			: this(descriptor, defaultValue, new RangedValueCoercer<double>(minimum, maximum), unitMeasure) { }

		public NumericalStateDetails(double defaultValue, double minimum, double maximum, UnitMeasure unitMeasure)
			: this(null, defaultValue, new RangedValueCoercer<double>(minimum, maximum), unitMeasure) { }

		/// <summary>
		/// Also gives how many decimal digits the value is shown with.
		/// </summary>
		public NumericalStateDetails(NumericalStateDescriptor descriptor, double defaultValue, double minimum, double maximum, int decimalDigits, UnitMeasure unitMeasure)
			: this(descriptor, defaultValue, minimum, maximum, unitMeasure)
		{
			DecimalDigits = decimalDigits;
		}

		public NumericalStateDetails(double defaultValue, double minimum, double maximum, int decimalDigits, UnitMeasure unitMeasure)
			: this(null, defaultValue, minimum, maximum, decimalDigits, unitMeasure) { }

		/// <summary>
		/// Form with named arguments that also gives the warning thresholds (DalroVio.Audio.Models.QuattroCanaliNonDSP's temperatures and mains): a bound
		/// left out is open, and the default value is brought into [minimum, maximum].
		/// </summary>
		public NumericalStateDetails(NumericalStateDescriptor descriptor = null, double defaultValue = 0, double minimum = double.MinValue, double maximum = double.MaxValue,
			double minimumWarning = double.MinValue, double maximumWarning = double.MaxValue, int? decimalDigits = null, UnitMeasure unitMeasure = null)
			: this(descriptor, Math.Clamp(defaultValue, minimum, maximum), new RangedValueCoercer<double>(minimum, maximum), unitMeasure)
		{
			MinimumWarning = minimumWarning;
			MaximumWarning = maximumWarning;
			DecimalDigits = decimalDigits;
		}

		/// <summary>
		/// Lower warning threshold the details give (open when left out).
		/// </summary>
		public double MinimumWarning { get; } = double.MinValue;

		/// <summary>
		/// Upper warning threshold the details give (open when left out).
		/// </summary>
		public double MaximumWarning { get; } = double.MaxValue;

		/// <summary>
		/// Decimal digits the value is shown with, when the details give them.
		/// </summary>
		public int? DecimalDigits { get; init; }

		protected NumericalStateDetails(NumericalStateDescriptor descriptor, double defaultValue, RangedValueCoercer<double> coercer, UnitMeasure unitMeasure)
			: base(descriptor, defaultValue, coercer)
		{
			UnitMeasure = unitMeasure;
		}

		public new RangedValueCoercer<double> Coercer => (RangedValueCoercer<double>)base.Coercer;

		public double Minimum => Coercer.Minimum;

		public double Maximum => Coercer.Maximum;

		public UnitMeasure UnitMeasure { get; }

		/// <summary>
		/// The value's position in the range, 0 at Minimum and 1 at Maximum (after coercion).
		/// </summary>
		public double GetNormalizedValue(double value)
		{
			double span = Maximum - Minimum;
			if (span == 0)
			{
				return 0;
			}

			return (Coercer.Coerce(value, null) - Minimum) / span;
		}
	}
}
