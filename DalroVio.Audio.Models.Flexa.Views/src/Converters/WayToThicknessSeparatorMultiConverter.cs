/*
 * Converts a way's join data role into a Thickness for drawing a separator. The first bound value
 * supplies the role, and the string parameter picks the border or the margin result. Slave and
 * Reference both give a top-only thickness of MARGIN_WIDTH; every other role gives zero. The
 * private constructor limits use to one shared instance, exposed through Default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Windows.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class WayToThicknessSeparatorMultiConverter : IMultiValueConverter
    {
        #region [- Static Fields -]

        private const double BORDER_WIDTH = 3;
        private const double MARGIN_WIDTH = 3;

        /// <summary>
        /// Holds the single shared instance behind Default.
        /// </summary>
        private static class Instancer
        {
            internal static readonly WayToThicknessSeparatorMultiConverter _Instance =
                new WayToThicknessSeparatorMultiConverter();
        }

        #endregion

        #region [- Properties -]

        public static WayToThicknessSeparatorMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region [- Constructor/Destructor -]

        private WayToThicknessSeparatorMultiConverter()
        {
        }

        #endregion

        #region [- IValueConverter Implementation -]

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first bound value is read. An empty array, a non-string parameter or a
            // first value that is not a JoinDataRole returns Binding.DoNothing, which leaves the
            // target's current value as it is.
            if (values.Length == 0 || !(parameter is string) || !(values[0] is JoinDataRole))
            {
                return Binding.DoNothing;
            }

            var param = (string) parameter;
            var dataRole = (JoinDataRole) values[0];

            Thickness borderThick, marginThick;
            switch (dataRole)
            {
                case JoinDataRole.Slave:
                    borderThick = new Thickness(0, MARGIN_WIDTH, 0, 0);
                    marginThick = new Thickness(0, MARGIN_WIDTH, 0, 0);
                    break;
                case JoinDataRole.Reference:
                    borderThick = new Thickness(0, MARGIN_WIDTH, 0, 0);
                    marginThick = new Thickness(0, MARGIN_WIDTH, 0, 0);
                    break;
                default:
                    borderThick = new Thickness(0);
                    marginThick = new Thickness(0);
                    break;
            }

            // The match is exact and case-sensitive, so "Border" gets the margin result. For
            // example, Reference with "border" gives Thickness(0, 3, 0, 0), while a role outside
            // Slave and Reference gives Thickness(0) for either parameter.
            return param.Equals("border")
                ? borderThick
                : marginThick;
        }

        /// <summary>
        /// One-way only; converting back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
