/*
 * Shows a warning element only when a bound entity's model implements
 * ISupportAutomuteBeforeEnergySave. One shared instance is exposed through Default.
 */
using System;
using System.Globalization;
using DalroVio.Entities;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    internal class EnergySaveTimeWarningToVisibilityConverter : IValueConverter
    {
        public static EnergySaveTimeWarningToVisibilityConverter Default { get { return Instancer._Instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-entity value leaves the target unchanged, whereas an entity whose
            // model lacks the interface gives Collapsed.
            var entity = value as IEntity;
            if (entity == null)
            {
                return Binding.DoNothing;
            }
            
            return entity.Model is ISupportAutomuteBeforeEnergySave ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        private static class Instancer
        {
            public static readonly EnergySaveTimeWarningToVisibilityConverter _Instance = new EnergySaveTimeWarningToVisibilityConverter();
        }
    }
}
