using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using System;

namespace DalroVio.Audio.Components
{
	/// <summary>
	/// Provides utility extensions for component classes used by Speaker Controlled products.
	/// </summary>
	public static class ComponentUtilities
	{
		/// <summary>
		/// Converts a numerical value using information from the given component.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="component">The component to use for conversion.</param>
		/// <returns>The converted <paramref name="value"/>.</returns>
		public static double ConvertNumericFromSpeakerV2(double value, IComponent component)
		{
            // Only editable components can be converted, because the reverse conversion reads
            // their edited state.
            if (component is not IEditableComponent)
				throw new NotSupportedException("Cannot convert a non-editable component!");

			IStateDetails stateDetails = component.StateDetails;
			// Both numerical state detail types carry a unit measure, and the unit decides which
			// conversion is applied.
			if (component.StateDetails is not NumericalChangeableStateDetails && component.StateDetails is not NumericalStateDetails)
				throw new NotSupportedException("State details is not numerical!");

			UnitMeasure unit;
			if (stateDetails is NumericalChangeableStateDetails)
				unit = (stateDetails as NumericalChangeableStateDetails).UnitMeasure;
			else
				unit = (stateDetails as NumericalStateDetails).UnitMeasure;

			// This is the inverse of the conversion to the speaker format: linear values become
			// decibels and seconds become milliseconds. Any other unit passes through unchanged.
			if (unit == UnitMeasure.Decibel)
				return ConversionHelper.LinearToDB(value);
			else if (unit == UnitMeasure.Millisecond)
				return ConversionHelper.SecondsToMilliseconds(value);
			else if (unit == UnitMeasure.GainReduction)
				// does nothing atm
				return value;
			return value;
		}

		/// <summary>
		/// Converts the edited state of the given component as a numerical value.
		/// </summary>
		/// <param name="component">The component to convert.</param>
		/// <returns>The converted value of <paramref name="component"/>.</returns>
		public static double ConvertNumericToSpeakerV2(IComponent component)
		{
            if (component is not IEditableComponent)
				throw new NotSupportedException("Cannot convert a non-editable component!");

			IStateDetails stateDetails = component.StateDetails;
			if (component.StateDetails is not NumericalChangeableStateDetails && component.StateDetails is not NumericalStateDetails)
				throw new NotSupportedException("State details is not numerical!");

			UnitMeasure unit;
			if (stateDetails is NumericalChangeableStateDetails)
				unit = (stateDetails as NumericalChangeableStateDetails).UnitMeasure;
			else
				unit = (stateDetails as NumericalStateDetails).UnitMeasure;

			// The edited state is cast directly to double, so a boxed value of any other numeric
			// type throws InvalidCastException.
			double value = (double)((IEditableComponent)component).EditableState;
			// Decibels become linear and milliseconds become seconds before the value is sent.
			// These steps must stay the exact inverse of the conversion from the speaker format.
			if (unit == UnitMeasure.Decibel)
				return ConversionHelper.DbToLinear(value);
			else if (unit == UnitMeasure.Millisecond)
				return ConversionHelper.MillisecondsToSeconds(value);
			else
				if (unit == UnitMeasure.GainReduction)
				// does nothing atm
				return value;
			return value;
		}
	}
}
