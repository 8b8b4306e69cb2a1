using DalroVio.Audio.Components.Descriptors;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;

namespace DalroVio.Audio.Components.Details
{
	/// <summary>
	/// Details of a state that takes whole steps within [Minimum, Maximum] (levels, counters,
	/// indexes); incoming values are coerced into the range.
	/// </summary>
	public class DiscreteStateDetails : StateDetails<int>, DalroVio.Entities.Components.Generic.IRangedStateDetails<int>
	{
		public DiscreteStateDetails(DiscreteStateDescriptor descriptor, int defaultValue, int minimum, int maximum)
			: base(descriptor, defaultValue, new RangedValueCoercer<int>(minimum, maximum)) { }

		public DiscreteStateDetails(int defaultValue, int minimum, int maximum)
			: this(null, defaultValue, minimum, maximum) { }

		public new RangedValueCoercer<int> Coercer => (RangedValueCoercer<int>)base.Coercer;

		public int Minimum => Coercer.Minimum;

		public int Maximum => Coercer.Maximum;
	}
}
