/*
 * Decides the visibility of an element from a set of tap values, returning Hidden for a valid
 * layout and Visible otherwise. It walks the taps in the order ToSortedList gives and checks that
 * each one is a multiple of its neighbour within a remainder of 0.1. Anything that is not an
 * IEnumerable<double> leaves the target unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class TapsProgressionToVisibilityConverter : IValueConverter
    {

        #region Singleton
        public static TapsProgressionToVisibilityConverter Default =>
            Instancer._Instance;

        private TapsProgressionToVisibilityConverter() { }

        private static class Instancer
        {
            internal static readonly TapsProgressionToVisibilityConverter _Instance =
                new TapsProgressionToVisibilityConverter();
        }
        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable<double> tapLayout = value as IEnumerable<double>;

            if (tapLayout == null)
                return Binding.DoNothing;

            // NaN marks that no tap has been seen yet, so the first tap is only stored; an empty
            // list or a single tap is therefore valid.
            double previous = double.NaN;

            bool isValid = true;

            foreach (double tap in tapLayout.ToSortedList())
            {
                if (double.IsNaN(previous))
                {
                    previous = tap;
                    continue;
                }

                if (tap > previous)
                {
                    // Taps 1, 2 and 4 leave remainders of 0 and give Hidden, while 1 then 2.5
                    // leaves 0.5 and gives Visible. The tolerance is one-sided: 2.05 against 1
                    // passes, but 1.95 against 1 leaves 0.95 and fails.
                    if (tap % previous > 0.1)
                    {
                        isValid = false;
                        break;
                    }
                }
                else
                {
                    // Equal taps land here and leave a remainder of 0, so duplicates never fail.
                    if (previous % tap > 0.1)
                    {
                        isValid = false;
                        break;
                    }
                }

                previous = tap;
            }

            return isValid ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
