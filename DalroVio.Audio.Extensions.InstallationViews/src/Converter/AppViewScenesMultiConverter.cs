/*
 * Maps a scene count to one of the AppView_Scenes images through a single shared instance. Counts
 * from 1 to 6 get their own resource, any higher count gets the seventh, and zero or negative
 * counts get an empty-state resource.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Audio.Extensions.InstallationViews.Resources;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class AppViewScenesMultiConverter : IMultiValueConverter
    {
        public static AppViewScenesMultiConverter Default => Instancer._Default;

        private AppViewScenesMultiConverter()
        {

        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The first value must be a boxed int. A long, a string or
            // DependencyProperty.UnsetValue falls through to a transparent brush.
            if (values == null || values.Length < 1 || !(values[0] is int count))
                return Brushes.Transparent;

            // Arms are tested in order, so "> 0" only catches counts of 7 and above: 9 gives
            // AppView_Scenes_07. Both 0 and -2 give AppView_Empty_03.
            return count switch
            {
                1 => Resources.Resources.AppView_Scenes_01,
                2 => Resources.Resources.AppView_Scenes_02,
                3 => Resources.Resources.AppView_Scenes_03,
                4 => Resources.Resources.AppView_Scenes_04,
                5 => Resources.Resources.AppView_Scenes_05,
                6 => Resources.Resources.AppView_Scenes_06,
                > 0 => Resources.Resources.AppView_Scenes_07,
                _ => Resources.Resources.AppView_Empty_03,
            };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();

        private static class Instancer
        {
            public static readonly AppViewScenesMultiConverter _Default = new AppViewScenesMultiConverter();
        }
    }
}
