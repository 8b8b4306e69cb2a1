/*
 * Shows tone generator controls only for component containers whose model supports tone
 * generation. Otherwise the parameter picks Hidden or Collapsed, and every failure ends in Hidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ModelToToneGeneratorVisibilityConverter : IValueConverter
    {
        public static ModelToToneGeneratorVisibilityConverter Default => Instancer._Instance;

        private ModelToToneGeneratorVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is IComponentContainer)
            {
                try
                {
                    // The cast to RemoteableEntity throws for other container types; the exception
                    // is caught and the result is Hidden.
                    if (((RemoteableEntity)value).Model is ISupportToneGeneration)
                    {
                        return Visibility.Visible;
                    }

                    // A boxed bool true gives Collapsed and null or false gives Hidden. A non-bool
                    // parameter throws on unboxing and is caught, also giving Hidden.
                    if (parameter == null || !(bool)parameter)
                    {
                        return Visibility.Hidden;
                    }

                    return Visibility.Collapsed;
                }
                catch {}
            }

            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly ModelToToneGeneratorVisibilityConverter _Instance = new ModelToToneGeneratorVisibilityConverter();
        }
    }
}
