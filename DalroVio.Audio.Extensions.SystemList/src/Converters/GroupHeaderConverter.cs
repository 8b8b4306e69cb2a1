/*
 * Converts a boolean group key into a localized group header: false gives the workspace-devices
 * text and true the other-devices text. Any value whose text does not parse as a bool, including
 * null, throws instead of falling back.
 */
using DalroVio.Audio.Extensions.SystemList.Localization;
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.SystemList.Converters
{
    class GroupHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter2, CultureInfo culture)
        {
            if (value == null) { throw new Exception("GroupHeaderConverter need a value"); }

            // The value is parsed from its ToString text, so both a bool and the strings "True" or
            // "false" are accepted; the converter parameter is not used.
            if (!bool.TryParse(value.ToString(), out bool parameter)) { throw new Exception("value for GroupHeaderConverter must be a bool"); }

            if (!parameter) { return LocalizationManager.GetResource<string>(TextKeysSysList.WorkspaceDevices); }
            else return LocalizationManager.GetResource<string>(TextKeysSysList.OtherDevices);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
