/*
 * Multi-binding converter that decides whether Dante information is shown, from a link state in
 * the first value and a device entity in the second. Visible is returned only when the link is On
 * and the entity's model implements ISupportDanteSettings or ISupportDanteRoute; every other fully
 * resolved case gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Windows.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    /// <summary>
    /// Converter to collapse Dante info if device link state is not on or device does not support Dante
    /// </summary>
    public class DeviceToDanteInfoVisibilityMultiConverter : IMultiValueConverter
    {
        private static DeviceToDanteInfoVisibilityMultiConverter m_instance;
        /// <summary>
        /// Created on the first read of Default and reused afterwards.
        /// </summary>
        public static DeviceToDanteInfoVisibilityMultiConverter Default => m_instance ??= new DeviceToDanteInfoVisibilityMultiConverter();

        private DeviceToDanteInfoVisibilityMultiConverter() { }
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || 
                values.Length != 2)
                return Binding.DoNothing;

            var entity = values[1] as IEntity;
            // The as-cast to a nullable yields null for anything that is not a LinkState, which
            // the next check treats like a missing entity.
            var linkState = values[0] as LinkState?;


            // Incomplete input returns Binding.DoNothing rather than Collapsed, so the element
            // keeps its last visibility until both bindings resolve.
            if (entity == null ||
                entity.Model == null ||
                !linkState.HasValue)
                return  Binding.DoNothing;

            if (linkState.Value != LinkState.On)
                return Visibility.Collapsed;
                
            // Check if device supports Dante
            if (!(entity.Model is ISupportDanteSettings) &&
                !(entity.Model is ISupportDanteRoute))
                return Visibility.Collapsed;

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
