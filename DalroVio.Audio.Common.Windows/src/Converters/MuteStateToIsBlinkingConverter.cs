/*
 * Combines two bound booleans into one result that is true only when the first is true and the
 * second is false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class MuteStateToIsBlinkingConverter : IMultiValueConverter
    {
        #region Static properties
        public static MuteStateToIsBlinkingConverter Default { get => Instancer._Instance; }
        #endregion

        #region Public methods
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values, or either value not a boxed bool (such as an unset binding
            // value), gives false rather than leaving the target unchanged; values past the second
            // are ignored.
            if (values.Length < 2)
            {
                return false;
            }

            if (values[0] is bool && values[1] is bool)
            {
                return (bool)values[0] && !(bool)values[1];
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly MuteStateToIsBlinkingConverter _Instance = new MuteStateToIsBlinkingConverter();

            #endregion
        }

        #endregion
    }
}
