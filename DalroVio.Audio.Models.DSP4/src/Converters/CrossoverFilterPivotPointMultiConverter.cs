using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Graphics.Windows.Extensions;
using Crossover = DalroVio.Audio.Common.Equalizers.Filters.Helpers.Crossover;
using CrossoverFilterAlignment = DalroVio.Audio.Common.Filters.Enums.CrossoverFilterAlignment;
using PivotType = DalroVio.Audio.Common.Filters.Enums.PivotType;

namespace DalroVio.Audio.Models.DSP4.Converters
{
    /// <summary>
    /// Converts X, Y NUD's values in to a coordinate (PivotPoint of specific AdvancedEditings) and viceversa.
    /// </summary>
    public class CrossoverFilterPivotPointMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Set on every Convert and read by ConvertBack, so one instance must not be shared between
        /// bindings. ConvertBack before any successful Convert fails on the null field.
        /// </summary>
        private OutputEqualizer.CrossoverFilter m_Filter;

        #region IMultiValueConverter

        /// <summary>
        /// (<see cref="IMultiValueConverter.Convert(object[], Type, object, CultureInfo)"/>) 
        /// Takes in input a list of values (from bounded elements) and converts them in to a <see cref="Point"/>
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expected order: alignment, frequency, slope, filter. Any unset source gives
            // the origin point instead of a pivot.
            if (values.Length == 4 && (values[0] != DependencyProperty.UnsetValue) && (values[1] != DependencyProperty.UnsetValue) && (values[2] != DependencyProperty.UnsetValue) && (values[3] != DependencyProperty.UnsetValue))
            {
                CrossoverFilterAlignment alignment = (CrossoverFilterAlignment) values[0];
                double frequency = (double)values[1];
                double slope = (double)values[2];

                m_Filter = (OutputEqualizer.CrossoverFilter)values[3];

                // The converter parameter must be a PivotType; anything else throws on the cast.
                PivotType pivotKind = (PivotType)parameter;
     
                DalroVio.Graphics.Point pivot;
                return (Crossover.TryGetPivotFromParams(pivotKind, alignment, m_Filter.Kind, frequency, slope, out pivot))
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
                newY = oldY = m_Filter.Slope.EditableState;

            // Only values that actually changed are pushed back; alignment and filter slots always
            // get DoNothing, as do all slots when the pivot cannot be mapped.
            return (Crossover.TryGetParamsFromPivot(pivotKind, m_Filter.Alignment.EditableState, m_Filter.Kind, point.ToGarsalinPoint(), ref newX, ref newY))
                ? new object[]
                {
                    Binding.DoNothing,
                    (newX != oldX) ? newX : Binding.DoNothing,
                    (newY != oldY) ? newY : Binding.DoNothing,
                    Binding.DoNothing
                }
                : new object[]
                {
                    Binding.DoNothing,
                    Binding.DoNothing,
                    Binding.DoNothing,
                    Binding.DoNothing
                };
        }
        #endregion
    }

}
