/*
 * Converts between a shelf filter's parameters and the screen position of one of its pivot
 * handles, with the position computed and inverted by DualRaisedCosineShelf. Convert takes eight
 * bound values (shelf type, two frequencies, two gains, two slopes and the filter object) and
 * returns a Point. ConvertBack maps a dragged Point back onto the six numeric inputs. ConvertBack
 * reads the filter that Convert stored, so Convert must run first.
 */
namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Windows;
	using System.Windows.Data;

	using DalroVio.Audio.Common;
	using DalroVio.Audio.Common.Filters;
	using DalroVio.Audio.Common.KDSP;
	using DalroVio.Audio.Models.InputEqualizer;

	public class BaseDualRaisedCosineShelfPivotPointMultiConverter : IMultiValueConverter
	{
		private readonly DualRaisedCosineShelfIdentifier m_Shelf;
		/// <summary>
		/// Set only by Convert from values[7]; ConvertBack reads its EditableState values as the
		/// baseline for the drag.
		/// </summary>
		private DualRaisedCosineShelfFilter m_Filter;

		public BaseDualRaisedCosineShelfPivotPointMultiConverter(DualRaisedCosineShelfIdentifier shelf)
		{
			m_Shelf = shelf;
		}

		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Any missing or unset input yields Point (0,0) instead of a failing cast.
			if (values.Length == 8 && values[0] != DependencyProperty.UnsetValue &&
				values[1] != DependencyProperty.UnsetValue && values[2] != DependencyProperty.UnsetValue &&
				values[3] != DependencyProperty.UnsetValue && values[4] != DependencyProperty.UnsetValue &&
				values[5] != DependencyProperty.UnsetValue && values[6] != DependencyProperty.UnsetValue &&
				values[7] != DependencyProperty.UnsetValue)
			{
				var type = (DualRaisedCosineShelfType)values[0];
				Double frequencyA = (Double)values[1];
				Double frequencyB = (Double)values[2];
				Double gainA = (Double)values[3];
				Double gainB = (Double)values[4];
				Double slopeA = (Double)values[5];
				Double slopeB = (Double)values[6];
				m_Filter = (DualRaisedCosineShelfFilter)values[7];

				// The parameter must be a PivotType. A failed lookup also yields Point (0,0).
				return DualRaisedCosineShelf.TryGetPivotFromParams((PivotType)parameter, m_Shelf, type, frequencyA, frequencyB, gainA, gainB, slopeA, slopeB, out var pivot) ? pivot : new Point();
			}

			return new Point();
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// Obtain value from inputs
			var pivot = (Point)value;
			Double frequencyA, frequencyB, gainA, gainB, slopeA, slopeB;
			// Seeding with the current editable values lets TryGetParamsFromPivot adjust through
			// ref only what this pivot controls.
			frequencyA = m_Filter.FrequencyA.EditableState;
			frequencyB = m_Filter.FrequencyB.EditableState;
			gainA = m_Filter.GainA.EditableState;
			gainB = m_Filter.GainB.EditableState;
			slopeA = m_Filter.SlopeA.EditableState;
			slopeB = m_Filter.SlopeB.EditableState;

			if (DualRaisedCosineShelf.TryGetParamsFromPivot((PivotType)parameter, m_Shelf, m_Filter.Type.EditableState, pivot,
				ref frequencyA, ref frequencyB, ref gainA, ref gainB, ref slopeA, ref slopeB))
			{
				// Only values that changed are written back, and indexes 0 and 7 never are. For
				// example, a drag that alters only gainA returns it at index 3 and DoNothing
				// elsewhere.
				return new Object[] { Binding.DoNothing,
									  frequencyA != m_Filter.FrequencyA.EditableState ? frequencyA : Binding.DoNothing,
									  frequencyB != m_Filter.FrequencyB.EditableState ? frequencyB : Binding.DoNothing,
									  gainA != m_Filter.GainA.EditableState ? gainA : Binding.DoNothing,
									  gainB != m_Filter.GainB.EditableState ? gainB : Binding.DoNothing,
									  slopeA != m_Filter.SlopeA.EditableState ? slopeA : Binding.DoNothing,
									  slopeB != m_Filter.SlopeB.EditableState ? slopeB : Binding.DoNothing,
									  Binding.DoNothing};
			}

			// An unmappable pivot leaves every source untouched.
			return new Object[] { Binding.DoNothing,
								  Binding.DoNothing,
								  Binding.DoNothing,
								  Binding.DoNothing,
								  Binding.DoNothing,
								  Binding.DoNothing,
								  Binding.DoNothing,
								  Binding.DoNothing};
		}

		#endregion
	}
}
