/*
 * Decides whether an element is shown from how many digital source groups a bound collection of
 * source group view models holds. One shared instance is exposed through Default.
 */
using System;
using System.Globalization;
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.Flexa.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class DigitalSourcesCountToVisibilityConverter : IValueConverter
    {
        public static DigitalSourcesCountToVisibilityConverter Default
        {
            get { return Singleton._Instance; }
        }

        private DigitalSourcesCountToVisibilityConverter() { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a BindableCollection of SourceGroupViewModel, including null,
            // gives Collapsed rather than leaving the target unchanged.
            var sources = value as Caliburn.Micro.BindableCollection<SourceGroupViewModel>;
            if (sources == null)
            {
                return Visibility.Collapsed;
            }

            // Visible only when at least two view models have a DigitalSourceGroup as Model. For
            // example, three groups with one digital gives Collapsed.
            return sources.Count(source => source.Model is DigitalSourceGroup) >= 2 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        private static class Singleton
        {
            public static readonly DigitalSourcesCountToVisibilityConverter _Instance = new DigitalSourcesCountToVisibilityConverter();
        }
    }
}
