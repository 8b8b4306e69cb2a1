/*
 * Makes an element Visible only for a device whose Model implements
 * ISupportAutomuteBeforeEnergySave, and Collapsed for any other device.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class EnergySaveTimeWarningToVisibilityConverter : IValueConverter
    {
        #region static
        private static class Instancer
        {
            internal static readonly EnergySaveTimeWarningToVisibilityConverter _Instance = new EnergySaveTimeWarningToVisibilityConverter();
        }

        public static EnergySaveTimeWarningToVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEntity device = value as IEntity;
            // A null value or one that isn't an IEntity gives DoNothing, while a null Model fails
            // the is test and gives Collapsed.
            if(device == null)
                return Binding.DoNothing;
            return device.Model is ISupportAutomuteBeforeEnergySave ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Edits on the target are ignored; DoNothing keeps the source unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        #endregion
    }
}
