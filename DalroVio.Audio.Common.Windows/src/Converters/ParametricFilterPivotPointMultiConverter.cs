/*
 * Maps a parametric filter's settings to a WPF pivot point, and a dragged point back to changed
 * settings. Convert expects six bound values in order: filter type, frequency, Q, gain, slope and
 * the filter itself. It keeps that filter for ConvertBack, so each instance serves one binding and
 * Convert must run before ConvertBack can push anything. The converter parameter must be a
 * PivotType.
 */
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Graphics;
using DalroVio.Graphics.Windows.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class ParametricFilterPivotPointMultiConverter : IMultiValueConverter
    {
        #region Fields

        /// <summary>
        /// Set whenever Convert gets six well-typed values. ConvertBack reads the filter's current
        /// editable settings and type from here, not from the bound values.
        /// </summary>
        private IParametricFilter m_filter;

        #endregion

        #region Public methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 6 && values[0] is ParametricFilterType && values[1] is double && values[2] is double && values[3] is double && values[4] is double && values[5] is IParametricFilter)
            {
                ParametricFilterType filterType = (ParametricFilterType)values[0];
                double freq = (double)values[1];
                double q = (double)values[2];
                double gain = (double)values[3];
                double slope = (double)values[4];

                m_filter = (IParametricFilter)values[5];

                Point pivot = default;

                if (Parametric.TryGetPivotFromParams(
                    (PivotType)parameter,
                    filterType,
                    freq,
                    q,
                    gain,
                    slope,
                    out pivot))
                {
                    return pivot.ToWpfPoint();
                }
            }

            // On wrong inputs, or when Parametric cannot compute the pivot, the point sits at the
            // WPF origin (0,0).
            return new System.Windows.Point();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (m_filter == null)
            {
                return new object[]
                {
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing
                };
            }

            System.Windows.Point wpfPoint = (System.Windows.Point)value;
            double frequency, q, gain, slope;
            double initFreq, initQ, initGain, initSlope;

            // Each setting is copied twice: TryGetParamsFromPivot adjusts the ref copy, and the
            // init copy stays for comparison.
            initFreq = frequency = m_filter.Frequency.EditableState;
            initQ = q = m_filter.Q.EditableState;
            initGain = gain = m_filter.Gain.EditableState;
            initSlope = slope = m_filter.Slope.EditableState;

            if (!Parametric.TryGetParamsFromPivot((PivotType)parameter, m_filter.Type.EditableState, wpfPoint.ToGarsalinPoint(), ref frequency, ref q, ref gain, ref slope))
            {
                return new object[]
                {
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing,
                    System.Windows.Data.Binding.DoNothing
                };
            }

            // Only settings that actually moved are written back; type (index 0) and filter (index
            // 5) never are. Example: a drag that changes only gain returns a value at index 3 and
            // DoNothing everywhere else.
            return new object[] {
                Binding.DoNothing,
                frequency != initFreq ? frequency : Binding.DoNothing,
                q != initQ ? q : Binding.DoNothing,
                gain != initGain ? gain : Binding.DoNothing,
                slope != initSlope ? slope : Binding.DoNothing,
                Binding.DoNothing
            };
        }

        #endregion
    }
}
