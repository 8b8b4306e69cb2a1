/*
 * Maps a dual raised-cosine shelf filter's cut frequency to a shelf frequency and back, for the
 * two low-pass types only; other types pass the value through. The forward map is one
 * ShelfFreq2CutFreq call. The reverse map instead steps a candidate with FrequencyChanger until a
 * round trip crosses the starting value. The instance Convert caches the filter that ConvertBack
 * then depends on.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using static DalroVio.Audio.Common.Equalizers.Filters.Helpers.Common;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;


namespace DalroVio.Audio.Common.Windows.Converters
{
    public class CutFreqToShelfFreqConverter : IMultiValueConverter
    {
        /// <summary>
        /// Null until Convert finds a filter in its third binding.
        /// </summary>
        private IDualRaisedCosineShelfFilter? m_filter = null;

        /// <summary>
        /// Uses gain A, slope A and the editable type, with the result passed through
        /// CoerceFrequency with bounds 20 and 20000. Any type other than the two low-pass ones
        /// returns baseValue untouched.
        /// </summary>
        public static double Convert(IDualRaisedCosineShelfFilter filter, double baseValue)
        {
            switch (filter.Type.EditableState!)
            {
                case DualRaisedCosineShelfType.LOW_PASS_STANDARD:
                case DualRaisedCosineShelfType.LOW_PASS_LINKWITZ:
                    return DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.ShelfFreq2CutFreq(
                        baseValue,
                        filter.GainA.EditableState,
                        filter.SlopeA.EditableState,
                        filter.Type.EditableState,
                        DualRaisedCosineShelf.InternalCutoffGainThreshold
                        ), 20d, 20000d);
                default: return baseValue;
            }
        }

        /// <summary>
        /// Each pass maps baseValue forward with CutFreqToShelfFreq and back with
        /// ShelfFreq2CutFreq. It then moves baseValue one FrequencyChanger step: down when the
        /// round trip lands above it, up otherwise. The method returns the last forward-mapped
        /// frequency.
        /// </summary>
        public static double ConvertBack(IDualRaisedCosineShelfFilter filter, double baseValue)
        {
            switch (filter.Type.EditableState!)
            {
                case DualRaisedCosineShelfType.LOW_PASS_STANDARD:
                case DualRaisedCosineShelfType.LOW_PASS_LINKWITZ:
                    double previuosFRrequency = double.MinValue;
                    double shelf;
                    double temptCut;
                    double prevValue;
                    // dir records whether the first forward result is at or above the filter's
                    // current FrequencyA, which fixes the side from which the stop test compares.
                    bool dir = (DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.CutFreqToShelfFreq(
                                   baseValue,
                                   filter.GainA.EditableState,
                                   filter.SlopeA.EditableState,
                                   filter.Type.EditableState,
                                   DualRaisedCosineShelf.InternalCutoffGainThreshold), 20d, 20000d) - filter.FrequencyA.EditableState! >= 0);
                    // The loop ends when the round trip reaches prevValue from the side chosen by
                    // dir, or when the forward result repeats the previous pass.
                    do
                    {
                        prevValue = baseValue;
                        // Keeps the previous pass's frequency, so a step that no longer changes
                        // the result ends the loop.
                        temptCut = previuosFRrequency;
                        previuosFRrequency = DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.CutFreqToShelfFreq(
                                    baseValue,
                                    filter.GainA.EditableState,
                                    filter.SlopeA.EditableState,
                                    filter.Type.EditableState,
                                    DualRaisedCosineShelf.InternalCutoffGainThreshold), 20d, 20000d);
                        if (previuosFRrequency is < 20d or > 20000d)
                        {
                            previuosFRrequency = DualRaisedCosineShelf.CoerceFrequency(previuosFRrequency, 20d, 20000d);
                            break;
                        }
                        shelf = DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.ShelfFreq2CutFreq(
                            previuosFRrequency,
                            filter.GainA.EditableState,
                            filter.SlopeA.EditableState,
                            filter.Type.EditableState,
                            DualRaisedCosineShelf.InternalCutoffGainThreshold), 20d, 20000d);
                        baseValue = DualRaisedCosineShelf.CoerceFrequency(FrequencyChanger.ApplyChange(baseValue, shelf > baseValue ? -1 : 1), 20d, 20000d);
                    } while ((dir ? shelf < prevValue : shelf > prevValue) && previuosFRrequency != temptCut);
                    return previuosFRrequency;
                default: return baseValue;
            }
        }

        /// <summary>
        /// The third binding may be the filter itself or a read-only wrapper, in which case its
        /// ReferenceFilter is used. The first two bindings are not read, and the frequency comes
        /// from FrequencyA.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[2] is IReadOnlyFilter ro)
                m_filter = ro.ReferenceFilter as IDualRaisedCosineShelfFilter;
            else
                m_filter = values[2] as IDualRaisedCosineShelfFilter;
            if (m_filter == null)
                return Binding.DoNothing;
            return Convert(m_filter, m_filter.FrequencyA.EditableState);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Writes the mapped value to the first binding only, using the filter cached by the
            // last Convert.
            return new object[] { ConvertBack(m_filter!, (double)value),Binding.DoNothing  };
        }
    }
}
