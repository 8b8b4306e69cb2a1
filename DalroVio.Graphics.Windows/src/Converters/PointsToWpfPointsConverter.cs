/*
 * Converts point sequences in both directions between this library's Point and WPF's Point for
 * data binding, mapping each element through the PointExtensions helpers. Only two shared
 * instances exist, and each one sets the shape of its result: Default hands back the lazy
 * sequence, while ToList copies it into a List. A value that is not a matching point sequence,
 * null included, is passed back unchanged in either direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using DalroVio.Graphics;
using DalroVio.Graphics.Windows.Extensions;

namespace DalroVio.Graphics.Windows.Converters
{
    public class PointsToWpfPointsConverter : IValueConverter
    {
        #region Static members

        public static PointsToWpfPointsConverter Default
        {
            get { return Instancer._Instance; }
        }

        public static PointsToWpfPointsConverter ToList
        {
            get { return Instancer._ToList; }
        }

        #endregion

        #region Private types

        /// <summary>
        /// Holds the only two instances. The private constructor stops any others from being made,
        /// and the reference checks in Convert and ConvertBack rely on that.
        /// </summary>
        private static class Instancer
        {
            #region Instance variables

            internal static readonly PointsToWpfPointsConverter _Instance = new PointsToWpfPointsConverter();

            internal static readonly PointsToWpfPointsConverter _ToList = new PointsToWpfPointsConverter();

            #endregion
        }

        #endregion

        #region Constructors

        private PointsToWpfPointsConverter()
        { }

        #endregion

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var points = value as IEnumerable<Point>;
            if (points != null)
            {
                var result = points.ToWpfPoint();
                // The reference check makes only the ToList instance build a list, so its binding
                // target gets a fixed copy rather than a Select that converts the points again on
                // every enumeration.
                if (ToList == this)
                {
                    return result.ToList();
                }

                return result;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var points = value as IEnumerable<System.Windows.Point>;
            if (points != null)
            {
                // Convert in reverse, for values going from a WPF binding target back to the
                // source; the same Default and ToList split decides the result shape.
                var result = points.ToGarsalinPoint();
                if (ToList == this)
                {
                    return result.ToList();
                }

                return result;
            }

            return value;
        }

        #endregion
    }
}
