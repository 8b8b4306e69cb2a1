/*
 * Maps a RulerPosition to a grid column index for bindings and exposes one shared instance through
 * Default; conversion works one way only.
 */
#region Namespace imports

using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using DalroVio.Collections; // ReSharper disable RedundantCaseLabel - Might contain a useful hint for future works

#endregion

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(RulerPosition), typeof(int))]
    public class RulerPositionToColumnIdConverter : IValueConverter
    {
        /// <summary>
        /// Returns the instance held by the nested Instancer class, so every binding that uses
        /// Default shares one converter.
        /// </summary>
        public static RulerPositionToColumnIdConverter Default
        {
            get { return Instancer._Instance; }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or any value that is not a RulerPosition, skips the switch and falls through
            // to Binding.DoNothing, leaving the target unchanged.
            if (value != null && value is RulerPosition)

                switch ((RulerPosition)value)
                {
                    case RulerPosition.Left:
                        return 0;

                    case RulerPosition.Center:
                        return 1;

                    // An undefined enum value, for example (RulerPosition)7, lands here together
                    // with Right and yields column 2.
                    default:
                    case RulerPosition.Right:
                        return 2;
                }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Always throws, so this converter can only serve one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new AmbiguousMatchException("Cannot convert back RulerPosition to Column Id.");
        }

        #endregion

        #region Nested type: Instancer

        private static class Instancer
        {
            internal static readonly RulerPositionToColumnIdConverter _Instance = new RulerPositionToColumnIdConverter();
        }

        #endregion
    }
}
