/*
 * Picks a mute state from whichever binding is set, preferring index 0 over index 1. When neither
 * is set, the target is left unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    public class MuteMultiConverter : IMultiValueConverter
    {
        public static MuteMultiConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly MuteMultiConverter _Instance = new MuteMultiConverter();
        }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] != DependencyProperty.UnsetValue)
            {
                //groupproperty is single channel
                return (bool)values[0];
            }
            if (values[1] != DependencyProperty.UnsetValue)
            {
                //groupproperty is multiple
                return (bool)values[1];
            }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The returned array holds only the target value, so a change made on the target is
            // passed back to the first binding of the MultiBinding only.
            return new[]{value};
        }

        #endregion
    }
}
