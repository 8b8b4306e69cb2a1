/*
 * Maps a dual raised-cosine shelf filter's stored shelf frequency to a cut frequency for display,
 * and maps an edited cut frequency back to a shelf frequency. Convert takes the filter from the
 * third binding value and keeps it in a field. ConvertBack uses that field, so it depends on an
 * earlier Convert call. For non-shelf filter types, the frequency passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using static DalroVio.Audio.Common.Equalizers.Filters.Helpers.Common;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using FilterType = DalroVio.Audio.Common.Filters.Enums.DualRaisedCosineShelfType;

namespace DalroVio.Audio.Models.Windows.Converters
{
    public class CutFreqToShelfFreqConverter : IMultiValueConverter
    {
        private IDualRaisedCosineShelfFilter m_Filter;
        public object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // The third binding value can be a read-only wrapper, in which case its
            // ReferenceFilter is used. Any other kind of value leaves m_Filter null.
            if (values[2] is IReadOnlyFilter)
                m_Filter = (values[2] as IReadOnlyFilter).ReferenceFilter as IDualRaisedCosineShelfFilter;
            else
                m_Filter = values[2] as IDualRaisedCosineShelfFilter;

            if (m_Filter != null)
            {
                // Only low and high shelves show a cut frequency. It is computed from FrequencyA,
                // GainA and SlopeA and clamped to 20–20000.
                if (m_Filter.Type.EditableState == FilterType.LowShelf || m_Filter.Type.EditableState == FilterType.Highshelf)
                    return DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.ShelfFreq2CutFreq(m_Filter.FrequencyA.EditableState, m_Filter.GainA.EditableState, m_Filter.SlopeA.EditableState, m_Filter.Type.EditableState), 20, 20000);
                else
                    return m_Filter.FrequencyA.EditableState;

            }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // There is no direct inverse here, so the code searches. It steps a trial cut
            // frequency and maps each trial to a shelf frequency until the round trip crosses the
            // requested value.
            if (m_Filter.Type.EditableState == FilterType.LowShelf || m_Filter.Type.EditableState == FilterType.Highshelf)
            {
                double shelfCalculationFrequency = (double)value;
                double shelfFreq = double.MinValue;
                double previousShelfFreq;
                // Records whether the first candidate shelf frequency lies at or above the current
                // FrequencyA. This fixes which way the stop test at the end of each pass compares.
                bool startsAboveFrequency = DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.CutFreqToShelfFreq(shelfCalculationFrequency, m_Filter.GainA.EditableState, m_Filter.SlopeA.EditableState, m_Filter.Type.EditableState), 20, 20000) - m_Filter.FrequencyA.EditableState >= 0;
                bool keepSearching;
                do
                {
                    double previousCalculationFrequency = shelfCalculationFrequency;
                    previousShelfFreq = shelfFreq;
                    shelfFreq = DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.CutFreqToShelfFreq(shelfCalculationFrequency, m_Filter.GainA.EditableState, m_Filter.SlopeA.EditableState, m_Filter.Type.EditableState), 20, 20000);
                    double cutFreq = DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.ShelfFreq2CutFreq(shelfFreq, m_Filter.GainA.EditableState, m_Filter.SlopeA.EditableState, m_Filter.Type.EditableState), 20, 20000);
                    // After the first pass, the trial value is always clamped, so only the raw
                    // incoming value can trigger this exit.
                    if (shelfCalculationFrequency < 20 || shelfCalculationFrequency > 20000)
                    {
                        shelfFreq = DualRaisedCosineShelf.CoerceFrequency(shelfFreq, 20, 20000);
                        break;
                    }
                    // Moves the trial value one FrequencyChanger step down when the round-tripped
                    // cut frequency overshoots it, and one step up otherwise.
                    shelfCalculationFrequency = DualRaisedCosineShelf.CoerceFrequency(FrequencyChanger.ApplyChange(shelfCalculationFrequency, cutFreq > shelfCalculationFrequency ? -1 : 1), 20, 20000);
                    keepSearching = startsAboveFrequency ? cutFreq < previousCalculationFrequency : cutFreq > previousCalculationFrequency;
                 } while (keepSearching && shelfFreq != previousShelfFreq);
                // The first source receives the found shelf frequency, and the second source is
                // left untouched.
                return new object[] { shelfFreq, Binding.DoNothing};
            }
            else
                return new object[] { (double)value, Binding.DoNothing };
        }
    }
}
