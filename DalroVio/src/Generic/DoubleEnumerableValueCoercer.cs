using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Generic
{
	/// <summary>
	/// Allows only the given doubles; any other value becomes the nearest allowed one (the lower
	/// one on a tie).
	/// </summary>
	public class DoubleEnumerableValueCoercer : EnumerableValueCoercer<double>
	{
		public DoubleEnumerableValueCoercer(IEnumerable<double> allowedValues)
			: base(allowedValues.OrderBy(x => x))
		{
		}

		public override double Coerce(double value, object parameter)
		{
			var nearest = m_allowedValues[0];

			foreach (var allowed in m_allowedValues)
			{
				if (Math.Abs(allowed - value) < Math.Abs(nearest - value))
					nearest = allowed;
			}

			return nearest;
		}
	}
}
