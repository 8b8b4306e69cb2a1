/*
 * Builds new numeric range details with a changed minimum or maximum and leaves the original
 * object as it is. The interface overloads check the runtime type and pass the call to a concrete
 * overload. The changeable overloads go through the private helper, which also copies LargeChange
 * and unit, while the plain numerical overloads call the constructor directly. A null input
 * returns null at every level.
 */
using System;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa.Extensions
{
	public static class StateDetailsExtensions
	{
		/// <summary>
		/// Creates a new details object and leaves the original unchanged; LargeChange and
		/// UnitMeasure are kept from the base.
		/// </summary>
		private static NumericalChangeableStateDetails overrideStateDetails(this NumericalChangeableStateDetails baseDetails, double newMinimum, double newMaximum, double defaultValue, double smallChange)
		{
			if (baseDetails == null)
			{
				return null;
			}

			// The constructor takes its arguments in the order default, minimum, maximum, small
			// change, large change, unit, which differs from this method's parameter order.
			var newDetails = new NumericalChangeableStateDetails(defaultValue,
			                                                     newMinimum,
			                                                     newMaximum,
			                                                     smallChange,
			                                                     baseDetails.LargeChange,
			                                                     baseDetails.UnitMeasure);
			return newDetails;
		}

		/// <summary>
		/// Keeps default, minimum and unit; the new maximum is not checked against the default or
		/// the minimum.
		/// </summary>
		public static NumericalStateDetails OverrideMaximum(this NumericalStateDetails baseDetails, double newMaximum)
		{
			if (baseDetails == null)
			{
				return null;
			}

			// Example: a base with default 0, range -10 to 10 and newMaximum 6 gives default 0 and
			// range -10 to 6, with the same unit.
			var newDetails = new NumericalStateDetails(baseDetails.Default,
			                                           baseDetails.Minimum,
			                                           newMaximum,
			                                           baseDetails.UnitMeasure);

			return newDetails;
		}

		public static IRangedStateDetails<double> OverrideMaximum(this IRangedStateDetails<double> baseDetails, double newMaximum)
		{
			// The changeable case must come first because it is matched before the more general
			// NumericalStateDetails. Any other non-null type throws.
			switch (baseDetails)
			{
				case NumericalChangeableStateDetails _:
					// The cast makes the call bind to the concrete overload; on the interface type
					// it would bind back to this method and recurse.
					return ((NumericalChangeableStateDetails)baseDetails).OverrideMaximum(newMaximum);
				case NumericalStateDetails _:
					return ((NumericalStateDetails)baseDetails).OverrideMaximum(newMaximum);
				default:
				{
					// A null value matches no type pattern, so null always ends up in this default
					// branch.
					if (baseDetails == null)
					{
						return null;
					}

					throw new Exception($"Unsupported state details type {baseDetails.GetType()}");
				}
			}
		}

		public static NumericalChangeableStateDetails OverrideMaximum(this NumericalChangeableStateDetails baseDetails, double newMaximum)
		{
			if (baseDetails == null)
			{
				return null;
			}

			// Keeps the current SmallChange step.
			return baseDetails.OverrideMaximum(newMaximum, baseDetails.SmallChange);
		}

		public static NumericalChangeableStateDetails OverrideMaximum(this NumericalChangeableStateDetails baseDetails, double newMaximum, double newSmallChange)
		{
			if (baseDetails == null)
			{
				return null;
			}

			// Example: minimum -20, default 0, newMaximum 12 and newSmallChange 0.5 give range -20
			// to 12, default 0 and step 0.5.
			return baseDetails.overrideStateDetails(baseDetails.Minimum,
			                                        newMaximum,
			                                        baseDetails.Default,
			                                        newSmallChange);
		}

		public static NumericalStateDetails OverrideMinimum(this NumericalStateDetails baseDetails, double newMinimum)
		{
			if (baseDetails == null)
			{
				return null;
			}

			// Example: a base with default 0, range -10 to 10 and newMinimum -40 gives default 0
			// and range -40 to 10.
			var newDetails = new NumericalStateDetails(baseDetails.Default,
			                                           newMinimum,
			                                           baseDetails.Maximum,
			                                           baseDetails.UnitMeasure);

			return newDetails;
		}

		public static IRangedStateDetails<double> OverrideMinimum(this IRangedStateDetails<double> baseDetails, double newMinimum)
		{
			// Same dispatch order as OverrideMaximum: changeable first, then the plain numerical
			// type. Null gives null and any other type throws.
			switch (baseDetails)
			{
				case NumericalChangeableStateDetails _:
					return ((NumericalChangeableStateDetails)baseDetails).OverrideMinimum(newMinimum);
				case NumericalStateDetails _:
					return ((NumericalStateDetails)baseDetails).OverrideMinimum(newMinimum);
				default:
				{
					if (baseDetails == null)
					{
						return null;
					}

					throw new Exception($"Unsupported state details type {baseDetails.GetType()}");
				}
			}
		}

		public static NumericalChangeableStateDetails OverrideMinimum(this NumericalChangeableStateDetails baseDetails, double newMinimum)
		{
			if (baseDetails == null)
			{
				return null;
			}

			// Only the minimum changes; maximum, default and SmallChange come from the base.
			return baseDetails.overrideStateDetails(newMinimum,
			                                        baseDetails.Maximum,
			                                        baseDetails.Default,
			                                        baseDetails.SmallChange);
		}
	}
}
