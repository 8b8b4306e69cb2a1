/*
 * Computes a bool enable state from four bound inputs: an auto-setup visibility flag, a settings
 * Type, a LockingType and a multiple-edit flag. Either flag being true gives false; otherwise the
 * result is false only for HPFSettings locked at LockingType.Configuration. One shared instance is
 * exposed through Default.
 */
using Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    public class AutosetupToEnableMultiConveter : IMultiValueConverter
    {
        /// <summary>
        /// Instancer's static field is created when Default is first read, and the private
        /// constructor leaves it as the only instance.
        /// </summary>
        public static AutosetupToEnableMultiConveter Default { get => Instancer._Default; }

        private AutosetupToEnableMultiConveter()
        {

        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 4)
                return null; //values not supplied

            if ((bool)values[0]) //if autosetup visible return false;
                return false;
            var isHPF = values[1] as Type == typeof(HPFSettings);

            DalroVio.Entities.Components.LockingType lockingType;
            object parameter1 = values[2];
            if (parameter1 is DalroVio.Entities.Components.LockingType)
            {
                lockingType = (DalroVio.Entities.Components.LockingType)parameter1;
            }
            else
            {
                // Binding.DoNothing keeps the target's current value instead of setting one,
                // unlike the null returned when too few values are supplied.
                return Binding.DoNothing;
            }

            bool multimpleEditedFlag;
            parameter1 = values[3];
            if (parameter1 is bool)
            {
                multimpleEditedFlag = (bool)parameter1;


            }
            else
            {
                return Binding.DoNothing;
            }

            if (multimpleEditedFlag)
                return false; //not visible in this case

            // Example: Type HPFSettings with LockingType.Configuration gives false; any other
            // Type, or any other locking value, gives true.
            return !isHPF || lockingType != DalroVio.Entities.Components.LockingType.Configuration; //HPF unmanagable when locked
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        static class Instancer
        {
            internal static readonly AutosetupToEnableMultiConveter _Default = new AutosetupToEnableMultiConveter();
        }

    }
}
