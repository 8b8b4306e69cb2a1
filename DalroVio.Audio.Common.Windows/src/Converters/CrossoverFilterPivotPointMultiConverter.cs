/*
 * Lets a crossover filter's pivot point be drawn and dragged. Convert turns alignment, frequency
 * and slope into a WPF point via Crossover.TryGetPivotFromParams and caches the bound filter.
 * ConvertBack maps a dragged point back through Crossover.TryGetParamsFromPivot, seeded from that
 * cached filter, so it writes only after Convert has run. The PivotType comes from the binding
 * parameter in both directions.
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
    public class CrossoverFilterPivotPointMultiConverter : IMultiValueConverter
    {
        private ICrossoverFilter? m_filter;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
           // The bindings are alignment, frequency, slope and filter, in that order. The slope may
           // be bound as an int or a double and is widened to double, and any mismatch yields the
           // origin point.
           if (values.Length == 4
               && values[0] is CrossoverFilterAlignment alignment
               && values[1] is double frequency
               && (values[2] is double || values[2] is int)
               && values[3] is ICrossoverFilter filter)
            {
                m_filter = filter;
                var slope = values[2] is double ? (double)values[2] : (int)values[2];
                DalroVio.Graphics.Point point = default;
                return Crossover.TryGetPivotFromParams((PivotType)parameter, alignment, m_filter.Kind, frequency, slope, out point)
                    ? point.ToWpfPoint()
                    : new System.Windows.Point();
            }
            return new System.Windows.Point();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Four DoNothing entries, one for each binding.
            if (m_filter == null) return new object[] { Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, };

            var point = (System.Windows.Point)value;
            
            var frequency = m_filter.Frequency.EditableState;
            var slope = m_filter.Slope.EditableState;
            if (!Crossover.TryGetParamsFromPivot(
                (PivotType)parameter,
                m_filter.Alignment.EditableState,
                m_filter.Kind,
                point.ToGarsalinPoint(),
                ref frequency,
                ref slope))
                return new object[] { Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing };
            // Only frequency and slope are ever written, and each only when it differs from the
            // filter's current editable value.
            return new object[] {
                Binding.DoNothing,
                (frequency != m_filter.Frequency.EditableState? frequency  :  Binding.DoNothing),
                (slope != m_filter.Slope.EditableState? slope  :  Binding.DoNothing),
                Binding.DoNothing };
        }
    }
}
