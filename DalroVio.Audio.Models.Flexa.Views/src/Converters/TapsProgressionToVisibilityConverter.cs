/*
 * Shows an element only when a set of frequencies does not form whole-number multiples. Each item
 * from ToSortedList is compared with the one before it, and the element is hidden when every pair
 * divides evenly. A value that is not a sequence of doubles leaves the target unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Collections.Generic;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class TapsProgressionToVisibilityConverter : IValueConverter
    {
        #region Properties

        public static TapsProgressionToVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Constructors

        private TapsProgressionToVisibilityConverter()
        {
        }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IEnumerable<double> frequencies = value as IEnumerable<double>;
            if(frequencies == null)
            {
                return Binding.DoNothing;
            }
            // NaN marks that no frequency has been seen yet. An empty or single-item list
            // therefore keeps result true and returns Hidden.
            double previous = double.NaN;
            bool result = true;
            foreach(var frequency in frequencies.ToSortedList())
            {
                if(double.IsNaN(previous))
                {
                    previous = frequency;
                }
                else
                {
                    // The larger of each pair is divided by the smaller, with 0.1 as the
                    // tolerance. For example, 100 then 200 leaves 0 and passes, while 100 then 250
                    // leaves 50 and shows the element. Equal neighbours leave 0 and pass.
                    if(frequency > previous)
                    {
                        if(frequency % previous > 0.1)
                        {
                            result = false;
                            break;
                        }
                    }
                    else if(previous % frequency > 0.1)
                    {
                        result = false;
                        break;
                    }
                    previous = frequency;
                }
            }

            // The mapping is inverted: true means every pair divided evenly, so the element is
            // hidden but still takes layout space.
            return result ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly TapsProgressionToVisibilityConverter _Instance = new TapsProgressionToVisibilityConverter();
        }
        #endregion
    }
}
