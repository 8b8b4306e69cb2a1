/*
 * Gives a grid track a star width when the card placed in it is visible, and an automatic width
 * otherwise. The first value is the track's grid index. It is followed by pairs, each holding a
 * card's grid index and then that card's visibility. At least three values are needed, which is
 * one pair.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class LimiterCardToGridWidthMultiConverter : IMultiValueConverter
    {
        public static LimiterCardToGridWidthMultiConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly LimiterCardToGridWidthMultiConverter _Instance = new LimiterCardToGridWidthMultiConverter();
        }
        private LimiterCardToGridWidthMultiConverter() { }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int gridIndex;

            // A null array, fewer than three values, or a non-int first value leaves the width
            // unchanged.
            if (values != null && values.Length >= 3)
            {
                if (values[0] is int)
                {
                    gridIndex = (int)values[0];
                }
                else
                {
                    return Binding.DoNothing;
                }
            }
            else
            {
                return Binding.DoNothing;
            }

            // Pairs are read from index 1: the i++ inside the loop moves to the visibility, and
            // the for step moves to the next index. Example: values {2, 1, Visible, 2, Collapsed}
            // skips index 1, then matches index 2 with Collapsed, so the result is Auto.
            for (int i = 1; i < values.Length; i++)
            {
                int matcher;
                if (values[i] is int)
                {
                    matcher = (int)values[i];
                }
                else
                {
                    // Any non-int index aborts the whole conversion, even after an earlier pair
                    // was read.
                    return Binding.DoNothing;
                }

                i++;
                // The visibility of a non-matching pair is skipped without a type check.
                if (matcher == gridIndex)
                {
                    Visibility v;
                    if (values[i] is Visibility)
                    {
                        v = (Visibility)values[i];
                    }
                    else
                    {
                        return Binding.DoNothing;
                    }

                    // A matching card that is Hidden or Collapsed does not end the loop; a later
                    // pair with the same index can still give a star.
                    if (v == Visibility.Visible)
                    {
                        return new GridLength(1, GridUnitType.Star);
                    }
                }
            }


            // Auto when no pair matches or no matching card is Visible.
            return GridLength.Auto;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}
