/*
 * Decides whether an external gain control is visible for a device. It hides the control for
 * models without external gain and for line-out way indexes listed by the model. The Hidden and
 * Collapsed instances differ only in which non-visible value they return.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ModelToExternalGainVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Chooses the non-visible result: true gives Collapsed, false gives Hidden.
        /// </summary>
        private bool m_collpased;

        public static ModelToExternalGainVisibilityConverter Hidden => Instancer._Hidden;

        public static ModelToExternalGainVisibilityConverter Collapsed => Instancer._Collapsed;

        private ModelToExternalGainVisibilityConverter(bool collpased)
        {
            m_collpased = collpased;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IComponentContainer componentContainer &&
                componentContainer is RemoteableEntity entity &&
                entity.Model is ISupportExternalGain)
            {
                // The parameter must be a boxed int to match. With ways {2, 3}, a parameter of 2
                // hides the control, while 1 or a non-int parameter such as a string leaves it
                // Visible.
                if (entity.Model is IHaveLineOutWays ways &&
                    parameter is int id &&
                    ways.LineOutWaysIndexes.Contains(id))
                {
                    return m_collpased ? Visibility.Collapsed : Visibility.Hidden;
                }
                return Visibility.Visible;
            }

            // Reached for null values, containers that are not RemoteableEntity and models without
            // external gain.
            return m_collpased ? Visibility.Collapsed : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly ModelToExternalGainVisibilityConverter _Collapsed = new ModelToExternalGainVisibilityConverter(true);
            internal static readonly ModelToExternalGainVisibilityConverter _Hidden = new ModelToExternalGainVisibilityConverter(false);
        }
    }
}
