/*
 * Shows a target-slot control only when the bound input mode is GPIO and the bound input action is
 * MutingPulsed, and collapses it in every other case. Three values are expected: the mode, the
 * action, and a third value that the code never reads. The single instance is reached through
 * Default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.ViewModels.Enums;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class GPXTargetSlotControlVisibilityMultiConverter : IMultiValueConverter
    {
        public static GPXTargetSlotControlVisibilityMultiConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly GPXTargetSlotControlVisibilityMultiConverter _Instance = new GPXTargetSlotControlVisibilityMultiConverter();
        }

        private GPXTargetSlotControlVisibilityMultiConverter() { }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            GPXInputModeEnum mode;

            // A wrong count, or a first value that is not a mode, leaves the visibility as it is.
            // A missing or mistyped action instead collapses the control.
            if (values.Length != 3 || !(values[0] is GPXInputModeEnum))
                return Binding.DoNothing;

            mode = (GPXInputModeEnum)values[0];

            switch (mode)
            {
                // Other GPIO actions, including plain Muting, fall to the default and collapse.
                case GPXInputModeEnum.GPIO when values[1] is GPXInputActionEnum && (GPXInputActionEnum)values[1] == GPXInputActionEnum.MutingPulsed: return Visibility.Visible;
                default: return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}
