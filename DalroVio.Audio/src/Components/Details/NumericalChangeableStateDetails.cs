using DalroVio.Audio.Components.Descriptors;
using DalroVio.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Components.Details
{
	/// <summary>
	/// Details of a numerical state the user can change: besides the range, the small change (an
	/// arrow key) and the large change (a knob or wheel step) values are coerced to, and the changer
	/// that applies a change.
	/// </summary>
	public class NumericalChangeableStateDetails : NumericalStateDetails, DalroVio.Entities.Components.Generic.IChangeableStateDetails<double>
	{
		public NumericalChangeableStateDetails(NumericalStateDescriptor descriptor, double defaultValue, double minimum, double maximum, double smallChange, double largeChange, UnitMeasure unitMeasure)
			: this(descriptor, defaultValue, new DoubleChangeableValueCoercer(minimum, maximum, smallChange, largeChange), unitMeasure) { }

		public NumericalChangeableStateDetails(NumericalStateDescriptor descriptor, double defaultValue, double minimum, double maximum, double smallChange, double largeChange, ValueChanger<double> changer, UnitMeasure unitMeasure)
			: this(descriptor, defaultValue, new DoubleChangeableValueCoercer(minimum, maximum, smallChange, largeChange), changer, unitMeasure) { }

		public NumericalChangeableStateDetails(double defaultValue, double minimum, double maximum, double smallChange, double largeChange, UnitMeasure unitMeasure)
			: this(null, defaultValue, new DoubleChangeableValueCoercer(minimum, maximum, smallChange, largeChange), unitMeasure) { }

		public NumericalChangeableStateDetails(double defaultValue, double minimum, double maximum, double smallChange, double largeChange, ValueChanger<double> changer, UnitMeasure unitMeasure)
			: this(null, defaultValue, new DoubleChangeableValueCoercer(minimum, maximum, smallChange, largeChange), changer, unitMeasure) { }

		public NumericalChangeableStateDetails(NumericalStateDescriptor descriptor, double defaultValue, DoubleChangeableValueCoercer coercer, UnitMeasure unitMeasure)
			: this(descriptor, defaultValue, coercer, ValueChanger<double>.Default, unitMeasure) { }

		public NumericalChangeableStateDetails(NumericalStateDescriptor descriptor, double defaultValue, DoubleChangeableValueCoercer coercer, ValueChanger<double> changer, UnitMeasure unitMeasure)
			: base(descriptor, defaultValue, coercer, unitMeasure)
		{
			Changer = changer ?? ValueChanger<double>.Default;
		}

		public NumericalChangeableStateDetails(double defaultValue, DoubleChangeableValueCoercer coercer, UnitMeasure unitMeasure)
			: this(null, defaultValue, coercer, unitMeasure) { }

		public NumericalChangeableStateDetails(double defaultValue, DoubleChangeableValueCoercer coercer, ValueChanger<double> changer, UnitMeasure unitMeasure)
			: this(null, defaultValue, coercer, changer, unitMeasure) { }

		/// <summary>
		/// A range with its steps and no unit; the minimum is the default.
		/// </summary>
		public NumericalChangeableStateDetails(double minimum, double maximum, double smallChange, double largeChange)
			: this(null, minimum, new DoubleChangeableValueCoercer(minimum, maximum, smallChange, largeChange), UnitMeasure.None) { }

		/// <summary>
		/// A range moved by whole steps (small and large change alike) and no unit; the minimum is the default.
		/// </summary>
		public NumericalChangeableStateDetails(double minimum, double maximum, uint step)
			: this(null, minimum, new DoubleChangeableValueCoercer(minimum, maximum, step, step), UnitMeasure.None) { }

		public new DoubleChangeableValueCoercer Coercer => (DoubleChangeableValueCoercer)base.Coercer;

		public double SmallChange => Coercer.SmallChange;

		public double LargeChange => Coercer.LargeChange;

		/// <summary>
		/// The range's maximum in the unit the device takes (a time range in ms given in seconds).
		/// </summary>
		public double NormalizedMaximum { get; set; }

		/// <summary>
		/// The range's minimum in the unit the device takes.
		/// </summary>
		public double NormalizedMinimum { get; set; }

		/// <summary>
		/// Applies a change (a step up or down) to a value.
		/// </summary>
		public ValueChanger<double> Changer { get; }

		/// <summary>
		/// True when the Minimum stands for minus infinity (e.g. a gain whose lowest step mutes).
		/// </summary>
		public bool MinimumIsNegativeInfinity { get; set; }
	}
}
