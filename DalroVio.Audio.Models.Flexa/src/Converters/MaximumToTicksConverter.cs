using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    /// <summary>
    /// Builds slider tick positions by halving the maximum repeatedly; ToMinValue returns only the
    /// smallest of them.
    /// </summary>
    public class MaximumToTicksConverter : IValueConverter
    {
        #region instance
        public static MaximumToTicksConverter Default { get { return Instancer._Instance; } }
        public static MaximumToTicksConverter ToMinValue { get { return Instancer._ToMinValue; } }
        private MaximumToTicksConverter()
        {
        }
        #endregion instance

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double maximum;
            int numberOfTicksToDisplay;

            // Get the maximum value for the slider.
            if (value is double)
                maximum = (double)value;
            else
                return Binding.DoNothing;

            // A missing, non numeric or below 1 parameter falls back to five ticks.
            if (parameter == null || !int.TryParse(parameter.ToString(), out numberOfTicksToDisplay) ||
                    numberOfTicksToDisplay < 1)
                // Assume 5 ticks
                numberOfTicksToDisplay = 5;

            DoubleCollection result = new DoubleCollection();
            int nextRatio = 1;

            // Iterate to add the ticks the tramite of the ratio between the
            // maximum value and the number of ticks to display.
            for (int i = 0; i < numberOfTicksToDisplay; i++)
            {
                // Insert the ticks in order for the grid binded to ticks not to ignore them
                result.Insert(0, maximum / nextRatio);
                // Each tick halves the previous one, so a maximum of 80 with 5 ticks gives 5, 10,
                // 20, 40, 80.
                nextRatio *= 2;
            }

            //We want the MinValue!!!!
            if (this == ToMinValue)
                return result[0];

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            /* Probably not needed as this should be a one-time conversion where the value coming back will be written 
             * to a FactoryDefined entity which we do not want to change. */

            throw new NotImplementedException("Not implemented");
        }

        #endregion IValueConverter Members

        #region Instancer

        private static class Instancer
        {
            internal static readonly MaximumToTicksConverter _Instance = new MaximumToTicksConverter();
            internal static readonly MaximumToTicksConverter _ToMinValue = new MaximumToTicksConverter();
        }

        #endregion Instancer
    }
}
