/*
 * Reports whether one entity's mains voltage lies more than 15 percent away from the average of
 * its phase group, taking the voltage, phase and both averages from a multi-binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    public class MainsLimitAverageToBooleanMutliConverter : IMultiValueConverter
    {
        #region Singletone

        /// <summary>
        /// The single instance is held by a nested static class, so that class's type initializer
        /// builds it on first use.
        /// </summary>
        public static MainsLimitAverageToBooleanMutliConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        private MainsLimitAverageToBooleanMutliConverter()
        {
        }

        #endregion

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expected inputs are entity voltage (double), phase (int), single-phase average
            // (double) and three-phase average (double); anything else leaves the binding target
            // unchanged.
            if (values.Length < 4 || !(values[0] is double) || !(values[1] is int) || !(values[2] is double) || !(values[3] is double))
            {
                return Binding.DoNothing;
            }
            double entityMains = (double)values[0];
            int phases = (int)values[1];
            double singlePhaseAverage = (double)values[2];
            double triPhaseAverage = (double)values[3];
            double averageMains;
            switch (phases)
            {
                case (int)MainsPhases.Single:
                    averageMains = singlePhaseAverage;
                    break;
                    case (int)MainsPhases.Tri:
                    averageMains = triPhaseAverage;
                    break;
                default:
                    // A phase in neither group is always reported as out of range.
                    return true;
                    
            }
            const double PERCENTAGE_TRASHOLD = 15;
            // Example: an average of 230 gives a step of 34.5 and an accepted band from 195.5 to
            // 264.5, so 270 returns true and 240 returns false; values exactly on an edge count as
            // in range.
            var step = averageMains / 100 * PERCENTAGE_TRASHOLD;
            var upValue = averageMains + step;
            var downValue = averageMains - step;
            return entityMains > upValue || entityMains < downValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        #endregion

        #region ThreadSafe Singletone Instancer

        private static class Instancer
        {
            internal static readonly MainsLimitAverageToBooleanMutliConverter _Instance = new MainsLimitAverageToBooleanMutliConverter();
        }
        #endregion
    }
}
