using DalroVio.Entities.Components;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Builds the localization key of a <see cref="StateDescriptor"/>: DESCRIPTOR_ + the descriptor's type name
    /// without its StateDescriptor suffix + suffix, as the model families' localization tables name them. For
    /// example, ChannelAttenuationStateDescriptor with parameter "description" gives
    /// DESCRIPTOR_ChannelAttenuation_description; with no parameter the suffix is "_name".
    /// </summary>
    [ValueConversion(typeof(StateDescriptor), typeof(string), ParameterType = typeof(string))]
    public class StateDescriptorToKeyCCConverter : IValueConverter
    {
        private const string SUFFIX = "StateDescriptor";

        public static StateDescriptorToKeyCCConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly StateDescriptorToKeyCCConverter _Instance = new StateDescriptorToKeyCCConverter();
        }

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a StateDescriptor leaves the target unchanged.
            if (!(value is StateDescriptor descriptor))
                return Binding.DoNothing;

            string targetValue = parameter as string;

            targetValue = string.IsNullOrEmpty(targetValue) ? "_name" : "_" + targetValue.ToLower();

            string name = descriptor.GetType().Name;
            if (name.Length > SUFFIX.Length && name.EndsWith(SUFFIX, StringComparison.Ordinal))
                name = name.Substring(0, name.Length - SUFFIX.Length);

            return "DESCRIPTOR_" + name + targetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable back a key to an actual " + typeof(StateDescriptor).Name + " value");
        }

        #endregion
    }
}
