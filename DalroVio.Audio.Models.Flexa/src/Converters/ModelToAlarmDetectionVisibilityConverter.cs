/*
 * Shows an element when the bound component's model supports alarm detection, and otherwise hides
 * or collapses it. Default returns one shared instance, and ConvertBack throws.
 */
using DalroVio.Entities;
using System;
using System.Globalization;
using System.Windows;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ModelToAlarmDetectionVisibilityConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Property providing the converter instance
        /// </summary>
        public static ModelToAlarmDetectionVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        private static class Instancer
        {
            internal static readonly ModelToAlarmDetectionVisibilityConverter _Instance = new ModelToAlarmDetectionVisibilityConverter();
        }

        public ModelToAlarmDetectionVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is IComponentContainer)
            {
                // Any exception from the casts below is swallowed and falls through to Hidden, for
                // example a container that is not a RemoteableEntity or a parameter that is not a
                // bool.
                try
                {
                    if (((RemoteableEntity)value).Model is ISupportAlarmDetection)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        // A true parameter selects Collapsed, which frees the layout space. A null
                        // or false parameter selects Hidden, which keeps the space.
                        return parameter != null && (bool)parameter ? Visibility.Collapsed : Visibility.Hidden;
                    }
                }
                catch
                {
                }
            }
            return Visibility.Hidden;
        }

        /// <summary>
        /// is never called
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
