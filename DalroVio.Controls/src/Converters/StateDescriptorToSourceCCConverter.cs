using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Gives the localization source of a <see cref="StateDescriptor"/>: the LocalizationTable of the assembly
    /// that declares the descriptor, where the model families keep their descriptors' keys
    /// (see <see cref="StateDescriptorToKeyCCConverter"/>).
    /// </summary>
    [ValueConversion(typeof(StateDescriptor), typeof(LocalizationSource))]
    public class StateDescriptorToSourceCCConverter : IValueConverter
    {
        public static StateDescriptorToSourceCCConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly StateDescriptorToSourceCCConverter _Instance = new StateDescriptorToSourceCCConverter();
        }

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a StateDescriptor leaves the target unchanged.
            if (!(value is StateDescriptor descriptor))
                return Binding.DoNothing;

            return LocalizationSource.GetFromObject(descriptor);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable back a localization source to an actual " + typeof(StateDescriptor).Name + " value");
        }

        #endregion
    }
}
