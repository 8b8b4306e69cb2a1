/*
 * Lets a pivot point on a dual raised-cosine shelf graph be drawn and dragged. Convert turns the
 * eight bound values into a WPF point through DualRaisedCosineShelf.TryGetPivotFromParams and
 * caches the bound filter. ConvertBack maps a dragged point back to parameters through
 * TryGetParamsFromPivot, seeded from that cached filter. It writes nothing until Convert has run.
 * In both directions the binding parameter must be a boxed PivotType, and the shelf identifier
 * given at construction selects the shelf addressed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Graphics;
using DalroVio.Graphics.Windows.Extensions;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class BaseDualRaisedCosineShelfPivotPointMultiConverter : IMultiValueConverter
    {
        private readonly DualRaisedCosineShelfIdentifier m_shelf;
        /// <summary>
        /// Set only by Convert, from the last binding element. While it is null, ConvertBack
        /// returns only Binding.DoNothing.
        /// </summary>
        private IDualRaisedCosineShelfFilter? m_filter;

        public BaseDualRaisedCosineShelfPivotPointMultiConverter(DualRaisedCosineShelfIdentifier shelf)
        {
            m_shelf = shelf;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The order is fixed: type, cut frequency, shelf frequency, cut gain, shelf gain, cut
            // slope, shelf slope, then the filter. Any missing or mistyped element, such as an int
            // where a double is expected, yields the origin point.
            if (values.Length == 8
                && values[0] is DualRaisedCosineShelfType Type
                && values[1] is double CutFrequency
                && values[2] is double ShelfFrequency
                && values[3] is double CutGain
                && values[4] is double ShelfGain
                && values[5] is double CutSlope
                && values[6] is double ShelfSlope
                && values[7] is IDualRaisedCosineShelfFilter filter)
            {
                // Cached before the calculation, so a later ConvertBack works from the filter that
                // produced the drawn point.
                m_filter = filter;

                DalroVio.Graphics.Point point = default;
                // A failed calculation also returns a default point, (0, 0), rather than throwing.
                return DualRaisedCosineShelf.TryGetPivotFromParams((PivotType)parameter,
                m_shelf,
                Type,
                CutFrequency,
                ShelfFrequency,
                CutGain,
                ShelfGain,
                CutSlope,
                ShelfSlope,
                DualRaisedCosineShelf.InternalCutoffGainThreshold,
                out point)
                    ? point.ToWpfPoint()
                    : new System.Windows.Point();
            }
            return new System.Windows.Point();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (m_filter != null)
            {
                var point = (System.Windows.Point)value;
                // These seed the ref arguments; the call below replaces them.
                double cutFrequency = m_filter.FrequencyA.EditableState;
                double shelfFrequency = m_filter.FrequencyB.EditableState;
                double cutGain = m_filter.GainA.EditableState;
                double shelfGain = m_filter.GainB.EditableState;
                double cutSlope = m_filter.SlopeA.EditableState;
                double shelfSlope = m_filter.SlopeB.EditableState;
                // On success, each parameter is returned only when it differs from the filter's
                // current editable value, so only the values the drag moved are written. Slots 0
                // and 7, the type and the filter, are never written. On failure, control falls
                // through to the all-DoNothing array.
                if (DualRaisedCosineShelf.TryGetParamsFromPivot(
                    (PivotType)parameter,
                    m_shelf,
                    m_filter.Type.EditableState,
                    DualRaisedCosineShelf.InternalCutoffGainThreshold,
                    point.ToGarsalinPoint(),
                    ref cutFrequency,
                    ref shelfFrequency,
                    ref cutGain,
                    ref shelfGain,
                    ref cutSlope,
                    ref shelfSlope))
                    return new object[] {
                        Binding.DoNothing,
                        (cutFrequency != m_filter.FrequencyA.EditableState ? cutFrequency  :  Binding.DoNothing),
                        (shelfFrequency != m_filter.FrequencyB.EditableState? shelfFrequency :  Binding.DoNothing),
                        (cutGain != m_filter.GainA.EditableState      ? cutGain      :  Binding.DoNothing),
                        (shelfGain != m_filter.GainB.EditableState     ? shelfGain     :  Binding.DoNothing),
                        (cutSlope != m_filter.SlopeA.EditableState    ? cutSlope     :  Binding.DoNothing),
                        (shelfSlope != m_filter.SlopeB.EditableState   ? shelfSlope    :  Binding.DoNothing),
                        Binding.DoNothing };
            }

            // Eight entries, one for each binding of Convert, so nothing is written back.
            return new object[] {
                Binding.DoNothing,
                Binding.DoNothing,
                Binding.DoNothing,
                Binding.DoNothing,
                Binding.DoNothing,
                Binding.DoNothing,
                Binding.DoNothing,
                Binding.DoNothing};
        }
    }
}
