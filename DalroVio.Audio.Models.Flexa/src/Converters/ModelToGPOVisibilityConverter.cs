/*
 * Maps a bound object to a WPF Visibility: Visible only when it is an IComponentContainer that is
 * also a RemoteableEntity whose Model implements ISupportGPO, otherwise Hidden, or Collapsed when
 * the parameter is a boolean true; one shared instance is exposed through Default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ModelToGPOVisibilityConverter: IValueConverter
    {
        public static ModelToGPOVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        private ModelToGPOVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IComponentContainer))
            {
                return Visibility.Hidden;
            }
            var entity = value as RemoteableEntity;

            if ((!ReferenceEquals(entity, null) && entity.Model is ISupportGPO))
            {
                return Visibility.Visible;
            }
            // A non-container already returned Hidden above, so the parameter can only collapse
            // containers that fail the model check.
            return ((parameter is Boolean) && ((Boolean)parameter)) ? Visibility.Collapsed : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly ModelToGPOVisibilityConverter _Instance = new ModelToGPOVisibilityConverter();
        }
    }
}
