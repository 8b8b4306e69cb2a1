/*
 * Maps the join role of an internal routing row to the layout values that draw its frame: a border
 * thickness, a margin, and the visibility of a top and a bottom divider. The converter parameter
 * names which of the four to return. A Left row has no bottom edge and a Right row has no top
 * edge. A Mono row keeps only its side edges, and an Unassigned row is closed on all sides.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Windows.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class InternalRoutingToMarginConverter : IValueConverter
    {
        public static InternalRoutingToMarginConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly InternalRoutingToMarginConverter _Instance = new InternalRoutingToMarginConverter();
        }

        private InternalRoutingToMarginConverter()
        {
        }

        private const double BORDER_WIDTH = 3;
        private const double MARGIN_WIDTH = 3;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a string. The cast below also requires the value to be a boxed
            // JoinDataRole, or it throws.
            if (value == null || parameter == null || !(parameter is string))
                return Binding.DoNothing;

            JoinDataRole role = (JoinDataRole)value;
            string targetProperty = (string)parameter;

            // These defaults are returned for any role not listed in the switch: zero thickness
            // and both dividers visible.
            Thickness border = new Thickness(0);
            Thickness margin = new Thickness(0);
            
            Visibility topDivision = Visibility.Visible;
            Visibility bottomDVision = Visibility.Visible;

            switch (role)
            {
                // Thickness takes left, top, right, bottom. Left draws 3-unit edges on the left,
                // top and right, adds a top margin, and shows only the top divider.
                case JoinDataRole.Left:
                    border = new Thickness(MARGIN_WIDTH, MARGIN_WIDTH, MARGIN_WIDTH, 0);
                    margin = new Thickness(0, MARGIN_WIDTH, 0, 0);

                    topDivision = Visibility.Visible;
                    bottomDVision = Visibility.Collapsed;

                    break;
                // Mirror of Left: it has no top edge, a bottom margin, and shows only the bottom
                // divider.
                case JoinDataRole.Right:
                    border = new Thickness(MARGIN_WIDTH, 0, MARGIN_WIDTH, MARGIN_WIDTH);
                    margin = new Thickness(0, 0, 0, MARGIN_WIDTH);
                    topDivision = Visibility.Collapsed;
                    bottomDVision = Visibility.Visible;
                   break;
                // Mono draws only the side edges, with no margin and no dividers.
                case JoinDataRole.Mono:
                    border = new Thickness(MARGIN_WIDTH, 0, MARGIN_WIDTH, 0);
                    margin = new Thickness(0, 0, 0, 0);

                    topDivision = Visibility.Collapsed;
                    bottomDVision = Visibility.Collapsed;

                    break;
                // Unassigned is closed on all four sides, with top and bottom margins and both
                // dividers.
                case JoinDataRole.Unassigned:
                    border = new Thickness(MARGIN_WIDTH);
                    margin = new Thickness(0, MARGIN_WIDTH, 0, MARGIN_WIDTH);
                    
                    topDivision = Visibility.Visible;
                    bottomDVision = Visibility.Visible;

                    break;
            }

            // The comparisons are ordinal and case-sensitive.
            if (targetProperty.Equals("divisionTop"))
                return topDivision;
            if (targetProperty.Equals("divisionBottom"))
                return bottomDVision;

            // Any parameter other than the three names, including a misspelled one, gets the
            // margin.
            return targetProperty.Equals("border") ? border : margin;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
