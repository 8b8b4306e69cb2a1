/*
 * Reports whether a component's firmware meets a minimum version given in the binding parameter.
 * ComponentToFirmwareVersionTableConverter is called with the same value and parameter to get the
 * FirmwareVersion. That version is compared with the text after the first comma of the parameter.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Windows.Data;

    using DalroVio.Audio.Common;
    using DalroVio.Entities.Firmware;
    using DalroVio.Entities.Components;

    [ValueConversion(typeof(IComponent), typeof(bool), ParameterType=typeof(String))]
    public class MinFirmwareVersionToBooleanConverter : IValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly MinFirmwareVersionToBooleanConverter _Instance =
                new MinFirmwareVersionToBooleanConverter();
        }

        public static MinFirmwareVersionToBooleanConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var version = ComponentToFirmwareVersionTableConverter.Default.Convert(value, targetType, parameter, culture) as FirmwareVersion;
            // When no FirmwareVersion is found, the target keeps its current value instead of
            // becoming false.
            if (version == null)
                return Binding.DoNothing;
            
            var pars = parameter as String;
            // A missing parameter, a parameter without a comma, and version text that
            // ParseVersionNumber rejects all default to true.
            if (pars == null)
                return true;

            var split = pars.Split(',');
            if (split.Length <= 1)
                return true;
            
            // Only the second comma-separated segment is trimmed and parsed, and any later
            // segments are ignored.
            var ver = Utilities.ParseVersionNumber(split[1].Trim());
            // The comparison uses >=, so a component exactly at the minimum passes.
            if (ver != null)
                return version.Version >= ver;

            return true; 
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back a boolean to a component");
        }

        #endregion
    }
}
