using DalroVio.Audio.Components.Descriptors;
using DalroVio.Generic;

namespace DalroVio.Audio.Components.Details
{
	/// <summary>
	/// Details of an on/off state: both values are allowed, false by default.
	/// </summary>
	public class BooleanStateDetails : EnumerableStateDetails<bool>
	{
		public BooleanStateDetails()
			: this(null, false) { }

		public BooleanStateDetails(bool defaultValue)
			: this(null, defaultValue) { }

		public BooleanStateDetails(BooleanStateDescriptor descriptor)
			: this(descriptor, false) { }

		public BooleanStateDetails(BooleanStateDescriptor descriptor, bool defaultValue)
			: base(null, defaultValue, EnumerableValueCoercer.CreateBooleanCoercer(defaultValue))
		{
			Descriptor = descriptor;
		}

		public BooleanStateDetails(bool defaultValue, EnumerableValueCoercer<bool> coercer)
			: base(defaultValue, coercer) { }
	}
}
