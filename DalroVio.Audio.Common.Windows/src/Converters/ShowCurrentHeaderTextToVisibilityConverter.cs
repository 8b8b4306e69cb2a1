/*
 * Decides the visibility of one of two header texts, named by the parameter "format" or
 * "transmitter", from which of four bound values are null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class ShowCurrentHeaderTextToVisibilityConverter : IMultiValueConverter
    {
        #region Static properties
        public static ShowCurrentHeaderTextToVisibilityConverter Default { get => Instancer._Instance; }
        #endregion

        #region Public methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 4 || parameter == null)
            {
                return Binding.DoNothing;
            }

            switch (parameter.ToString())
            {
                case "format":
                    // "format" shows when values 1 to 3 are all null, whatever value 0 is, or when
                    // values 0 and 1 are set and 2 and 3 are null.
                    if (
                        (values[1] == null && values[2] == null && values[3] == null)
                        || (values[0] != null && values[1] != null && values[2] == null && values[3] == null))
                    {
                        return Visibility.Visible;
                    }

                    return Visibility.Hidden;
                case "transmitter":
                    // && binds tighter than ||, so the two branches together mean values 0 to 2
                    // are all set, with value 3 either way.
                    if (values[0] != null && values[1] != null && values[2] != null && values[3] == null
                        || values[0] != null && values[1] != null && values[2] != null && values[3] != null)
                    {
                        return Visibility.Visible;
                    }

                    return Visibility.Hidden;
            }

            // Any other parameter text, like a wrong value count or a null parameter above, leaves
            // the target unchanged; Hidden in the other cases keeps layout space.
            return Binding.DoNothing;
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

            public static readonly ShowCurrentHeaderTextToVisibilityConverter _Instance = new ShowCurrentHeaderTextToVisibilityConverter();

            #endregion
        }

        #endregion
    }
}
