/*
 * Turns the JoinDataRole of a matrix routing cell into one of four layout values, picked by a
 * string parameter. "divisionTop" and "divisionBottom" return the Visibility of the top and bottom
 * delimiters. "border" returns a border Thickness, and any other string returns a margin
 * Thickness. Each of the four handled roles sets all four values together. A role outside those
 * cases keeps zero thicknesses and both delimiters visible. A null value or a parameter that is
 * not a string gives Binding.DoNothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Windows.Interfaces;
using System.Globalization;
using DalroVio.Audio.Models.Flexa.ViewModels;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class InternalRoutingToMarginConverter : IValueConverter
    {
        #region consts

        /// <summary>
        /// Only the Junction role uses BORDER_WIDTH; every other thickness uses MARGIN_WIDTH, and
        /// both are 3.
        /// </summary>
        private const double BORDER_WIDTH = 3;
        private const double MARGIN_WIDTH = 3;

        #endregion consts

        #region Instance

        public static InternalRoutingToMarginConverter Default { get { return Instancer._Instance; } }

        private InternalRoutingToMarginConverter()
        {
        }

        #endregion Instance

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && parameter != null && parameter is string)
            {
                var parameterString = (string)parameter;
                var borderThickness = new Thickness(0);
                var marginThickness = new Thickness(0);
                Visibility visibilityTopDelimiter = Visibility.Visible;
                Visibility visibilityBottomDelimiter = Visibility.Visible;

                // The value is unboxed as JoinDataRole, so any other type throws
                // InvalidCastException. Matching is on the exact value, so a combination other
                // than Src | Junction falls through to the defaults.
                switch ((JoinDataRole)value)
                {
                    // Example: Src with "border" gives Thickness(3,3,3,0), with "margin" gives
                    // (0,3,0,0), with "divisionTop" gives Visible and with "divisionBottom" gives
                    // Collapsed.
                    case JoinDataRole.Src:
                        //start floating from top 
                        borderThickness = new Thickness(MARGIN_WIDTH, MARGIN_WIDTH, MARGIN_WIDTH, 0);
                        marginThickness = new Thickness(0, MARGIN_WIDTH, 0, 0);
                        visibilityTopDelimiter = Visibility.Visible;
                        visibilityBottomDelimiter = Visibility.Collapsed;
                        break;
                    // Sink mirrors Src: the border is open at the top, the margin is at the
                    // bottom, and only the bottom delimiter shows.
                    case JoinDataRole.Sink:
                        //end floating in bottom 
                        borderThickness = new Thickness(MARGIN_WIDTH, 0, MARGIN_WIDTH, MARGIN_WIDTH);
                        marginThickness = new Thickness(0, 0, 0, MARGIN_WIDTH);
                        visibilityTopDelimiter = Visibility.Collapsed;
                        visibilityBottomDelimiter = Visibility.Visible;
                        break;

                    case (JoinDataRole.Src | JoinDataRole.Junction):
                        //There is a bug in WPF and it seems to loose the 1px of the second instance  of border
                        //inside MatrixCrosspointView.xaml
                        //To avoid it we must have margin equal 0 and repeat the same border
                        borderThickness = new Thickness(MARGIN_WIDTH, 0, MARGIN_WIDTH, 0);
                        marginThickness = new Thickness(0);
                        visibilityTopDelimiter = Visibility.Collapsed;
                        visibilityBottomDelimiter = Visibility.Collapsed;
                        break;

                    // Example: Junction with "border" gives 3 on every side, and with "margin"
                    // gives (0,3,0,3); both delimiters stay visible.
                    case JoinDataRole.Junction:
                        //floating (absolute)
                        borderThickness = new Thickness(BORDER_WIDTH);
                        marginThickness = new Thickness(0, MARGIN_WIDTH, 0, MARGIN_WIDTH);
                        visibilityTopDelimiter = Visibility.Visible;
                        visibilityBottomDelimiter = Visibility.Visible;
                        break;
                }

                // string.Equals here is ordinal and case-sensitive, so "DivisionTop" or "Border"
                // would fall through to the margin result.
                if (parameterString.Equals("divisionTop"))
                {
                    return visibilityTopDelimiter;
                }
                else if (parameterString.Equals("divisionBottom"))
                {
                    return visibilityBottomDelimiter;
                }
                // Any string other than the three recognised names, including "margin" or an empty
                // string, returns the margin thickness.
                return parameterString.Equals("border") ? borderThickness : marginThickness;
            }
            return Binding.DoNothing;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members

        #region Instancer

        private static class Instancer
        {
            internal static readonly InternalRoutingToMarginConverter _Instance = new InternalRoutingToMarginConverter();
        }

        #endregion Instancer
    }
}
