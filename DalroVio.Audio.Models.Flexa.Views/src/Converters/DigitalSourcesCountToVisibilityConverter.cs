/*
 * Shows an element only when a bound collection of source group view models holds at least two
 * groups whose model is a DigitalSourceGroup.
 */
#region

using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using  Caliburn.Micro;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities;
using DalroVio.MVVM;

#endregion

namespace DalroVio.Audio.Models.Flexa.Views.Converters;

public class DigitalSourcesCountToVisibilityConverter : IValueConverter
{
    private static class Instancer
    {
        internal static readonly DigitalSourcesCountToVisibilityConverter _Instance = new DigitalSourcesCountToVisibilityConverter();
    }
    public static DigitalSourcesCountToVisibilityConverter Default => Instancer._Instance;

    private DigitalSourcesCountToVisibilityConverter()
    {
    }

    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var list = value as BindableCollection<SourceGroupViewModel>;

        // Any value that is not this exact collection type hides the element; Hidden, unlike
        // Collapsed, keeps its layout space.
        if (list == null) return Visibility.Hidden;

        // For example three groups with one digital model give a count of 1 and Hidden; two
        // digital ones give Visible.
        return list.Count(source => source.Model is DigitalSourceGroup) >= 2 ? Visibility.Visible : Visibility.Hidden;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Binding.DoNothing;
    }

    #endregion
}
