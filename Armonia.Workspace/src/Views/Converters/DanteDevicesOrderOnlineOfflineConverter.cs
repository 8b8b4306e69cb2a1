/*
 * Sorts a list of Dante device wrappers for display in WPF, putting reachable devices before
 * unreachable ones and ordering each group by device name. One shared instance is held in a nested
 * static class.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Collections.Generic;

using Armonia.Workspace.ViewModels.Wrappers;
using System.Linq;


namespace Armonia.Workspace.Views.Converters
{
    public class DanteDevicesOrderOnlineOfflineConverter : IValueConverter
    {
        public static DanteDevicesOrderOnlineOfflineConverter Default { get { return Instancer._Instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var instrument = value as IList<DanteDeviceWrapper>;
            // Any value that is not such a list yields Binding.DoNothing, so the bound target
            // keeps its current value.
            if (instrument == null) return Binding.DoNothing;
            // A descending sort on the boolean puts true (reachable) first. The result is a lazy
            // sequence that is sorted again each time it is enumerated.
            return instrument
            .OrderByDescending(x => x.Device.IsReachable)
            .ThenBy(x => x.Device.Name);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter only works one way, from the source to the view.
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly DanteDevicesOrderOnlineOfflineConverter _Instance = new DanteDevicesOrderOnlineOfflineConverter();
        }
    }
}
