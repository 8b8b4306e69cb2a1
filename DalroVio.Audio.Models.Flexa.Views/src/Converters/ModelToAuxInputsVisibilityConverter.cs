/*
 * Shows the auxiliary inputs area only for component containers whose model supports aux inputs;
 * otherwise the parameter chooses between Hidden and Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ModelToAuxInputsVisibilityConverter : IValueConverter
    {
        public static ModelToAuxInputsVisibilityConverter Default => Instancer._Instance;

        private ModelToAuxInputsVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is IComponentContainer)
            {
                try
                {
                    // The cast assumes the container is a RemoteableEntity. If it is not, the
                    // exception is caught below and the result is Hidden.
                    if (((RemoteableEntity)value).Model is ISupportAuxInputs)
                    {
                        return Visibility.Visible;
                    }

                    // Only a boxed bool true gives Collapsed; null or false gives Hidden. A
                    // parameter of another type, such as a XAML string, throws on unboxing and
                    // also ends in Hidden.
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
            internal static readonly ModelToAuxInputsVisibilityConverter _Instance = new ModelToAuxInputsVisibilityConverter();
        }
    }
}
