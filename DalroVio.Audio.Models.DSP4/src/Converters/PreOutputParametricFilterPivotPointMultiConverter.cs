using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Graphics.Windows.Extensions;
using ParametricFilterType = DalroVio.Audio.Common.Filters.Enums.ParametricFilterType;
using PivotType = DalroVio.Audio.Common.Filters.Enums.PivotType;
using DalroVio.Entities;
using DalroVio.Audio.Models.DSP4.PreOutputEqualizer;

namespace DalroVio.Audio.Models.DSP4.Converters
{
    /// <summary>
    /// Converts X, Y NUD's values in to a coordinate (PivotPoint of specific AdvancedEditings) and viceversa.
    /// </summary>
    public class PreOutputParametricFilterPivotPointMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Set on every Convert and read by ConvertBack, so each binding needs its own instance.
        /// </summary>
        private PreOutputEqualizer.PreOutputParametricFilter m_Filter;

        #region IMultiValueConverter

        /// <summary>
        /// (<see cref="IMultiValueConverter.Convert(object[], Type, object, CultureInfo)"/>) 
        /// Takes in input a list of values (from bounded elements) and converts them in to a <see cref="Point"/>
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expected order: type, frequency, Q, gain, slope, filter. Any unset
            // source gives the origin point.
            if (values.Length == 6 && (values[0] != DependencyProperty.UnsetValue) && (values[1] != DependencyProperty.UnsetValue)
                && (values[2] != DependencyProperty.UnsetValue) && (values[3] != DependencyProperty.UnsetValue) && (values[4] != DependencyProperty.UnsetValue) && (values[5] != DependencyProperty.UnsetValue))
            {
                ParametricFilterType alignment = (ParametricFilterType)values[0];
                double frequency = (double)values[1];
                double q = (double)values[2];
                double gain = (double)values[3];
                double slope = (double)values[4];

                m_Filter = (PreOutputEqualizer.PreOutputParametricFilter)values[5];

                PivotType pivotKind = (PivotType)parameter;

                return Parametric.TryGetPivotFromParams(pivotKind, alignment, frequency, q, gain, slope, out DalroVio.Graphics.Point pivot)
                    ? pivot.ToWpfPoint()
                    : new Point();
            }

            return new Point();
        }

        /// <summary>
        /// (<see cref="IMultiValueConverter.ConvertBack(Object, Type[], Object, CultureInfo)"/>) 
        /// Takes in input a <see cref="Point"/> and converts it in to a list of values (for bounded elements)
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            Point point = (Point)value;
            PivotType pivotKind = (PivotType)parameter;

            // Starts from the filter's current values, so a parameter the pivot does not move is
            // reported as unchanged.
            double
                oldX,
                newX = oldX = m_Filter.Frequency.EditableState;

            double
                oldY,
                newY = oldY = m_Filter.Q.EditableState;

            double
                oldZ,
                newZ = oldZ = m_Filter.Gain.EditableState;

            double
                oldV,
                newV = oldV = m_Filter.Slope.EditableState;

            // Only changed frequency, Q, gain and slope are pushed back; every slot gets DoNothing
            // when the pivot cannot be mapped.
            return (Parametric.TryGetParamsFromPivot(pivotKind, m_Filter.Type.EditableState, point.ToGarsalinPoint(), ref newX, ref newY, ref newZ, ref newV))
                ? new object[]
                {
                    Binding.DoNothing,
                    (newX != oldX) ? newX : Binding.DoNothing,
                    (newY != oldY) ? newY : Binding.DoNothing,
                    (newZ != oldZ) ? newZ : Binding.DoNothing,
                    (newV != oldV) ? newV : Binding.DoNothing,
                    Binding.DoNothing
                }
                : new object[]
                {
                    Binding.DoNothing,
                    Binding.DoNothing,
                    Binding.DoNothing,
                    Binding.DoNothing, 
                    Binding.DoNothing,
                    Binding.DoNothing
                };
        }

        #endregion
    }

}
