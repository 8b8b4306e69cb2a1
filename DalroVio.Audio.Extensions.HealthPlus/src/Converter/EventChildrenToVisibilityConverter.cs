/*
 * Returns Visible when a bound sequence of ArmoniaEvent holds at least one item. Otherwise it
 * returns the Visibility given as the converter parameter, or Collapsed when that parameter is
 * missing or not a Visibility. A null or differently typed value counts as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Models;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class EventChildrenToVisibilityConverter : IValueConverter
    {
        public static EventChildrenToVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility elseVis = (parameter as Visibility?).GetValueOrDefault(Visibility.Collapsed);
            IEnumerable<ArmoniaEvent> childEvents = value as IEnumerable<ArmoniaEvent>;
            // Any() stops at the first element, so at most one item of the sequence is read.
            return  childEvents != null && childEvents.Any() ? Visibility.Visible : elseVis;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back a " + typeof(string).Name + " to a " + typeof(string).Name + " object");
        }

        private static class Instancer
        {
            internal static readonly EventChildrenToVisibilityConverter _Instance = new EventChildrenToVisibilityConverter();
        }
    }
}
