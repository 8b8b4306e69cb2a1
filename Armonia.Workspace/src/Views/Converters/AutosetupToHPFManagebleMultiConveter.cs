/*
 * Evaluates one condition on two bound values and returns it in one of four shapes chosen per
 * instance: is the first value the HPFSettings Type, and is the second LockingType.Configuration?
 * Each of the four static properties returns a fixed instance built with its own ResultType, which
 * the private constructor stores in m_resultType and Convert reads in its switch. Two shapes give
 * a Visibility and two give a bool, and each pair are complements of one another.
 */
using Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub;
using DalroVio.Entities.Components;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    public class AutosetupToHPFManagebleMultiConveter : IMultiValueConverter
    {


        static class Instancer
        {
            internal static readonly AutosetupToHPFManagebleMultiConveter _HPFAndLocked = new AutosetupToHPFManagebleMultiConveter(ResultType.HPFAndLocked);
            internal static readonly AutosetupToHPFManagebleMultiConveter _NotHPFOrUnLocked = new AutosetupToHPFManagebleMultiConveter(ResultType.NotHPFOrUnLocked);
            internal static readonly AutosetupToHPFManagebleMultiConveter _VisibleIfHPFAndLocked = new AutosetupToHPFManagebleMultiConveter(ResultType.VisibleIfHPFAndLocked);
            internal static readonly AutosetupToHPFManagebleMultiConveter _VisibleIfNotHPFOrUnLocked = new AutosetupToHPFManagebleMultiConveter(ResultType.VisibleIfNotHPFOrUnLocked);
        }

        /// <summary>
        /// VisibleIf members yield Visible or Collapsed; the other two yield a boxed bool, so each
        /// instance suits a target of the matching type.
        /// </summary>
        private enum ResultType
        {
            VisibleIfHPFAndLocked,
            VisibleIfNotHPFOrUnLocked,
            HPFAndLocked,
            NotHPFOrUnLocked
        }

        public static AutosetupToHPFManagebleMultiConveter VisibleIfHPFAndLocked { get => Instancer._VisibleIfHPFAndLocked; }

        public static AutosetupToHPFManagebleMultiConveter VisibleIfNotHPFOrUnLocked { get => Instancer._VisibleIfNotHPFOrUnLocked; }

        public static AutosetupToHPFManagebleMultiConveter HPFAndLocked { get => Instancer._HPFAndLocked; }

        public static AutosetupToHPFManagebleMultiConveter NotHPFOrUnLocked { get => Instancer._NotHPFOrUnLocked; }


        private ResultType m_resultType;

        private AutosetupToHPFManagebleMultiConveter(ResultType resultType)
        {
            m_resultType = resultType;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return null; //values not supplied


            // The as cast gives null for anything that is not a Type, so a missing or non-Type
            // first value counts as not HPF rather than failing.
            var isHPF = values[0] as Type == typeof(HPFSettings);

            LockingType lockingType;
            var parameter1 = values[1];
            if (parameter1 is LockingType)
            {
                lockingType = (LockingType)parameter1;
            }
            else
            {
                // Returning Binding.DoNothing leaves the target unchanged while the locking value
                // is not a LockingType.
                return Binding.DoNothing;
            }

            // Example: values HPFSettings and LockingType.Configuration give Visible for
            // VisibleIfHPFAndLocked, Collapsed for VisibleIfNotHPFOrUnLocked, true for
            // HPFAndLocked and false for NotHPFOrUnLocked.
            switch (m_resultType)
            {
                case ResultType.VisibleIfHPFAndLocked:
                    return isHPF && lockingType == LockingType.Configuration ? Visibility.Visible : Visibility.Collapsed;


                case ResultType.VisibleIfNotHPFOrUnLocked:
                    return !isHPF || lockingType != LockingType.Configuration ? Visibility.Visible : Visibility.Collapsed;


                case ResultType.HPFAndLocked:
                    return isHPF && lockingType == LockingType.Configuration ? true : false;

                case ResultType.NotHPFOrUnLocked:
                    return !isHPF || lockingType != LockingType.Configuration ? true : false;

                default:
                    return Binding.DoNothing;
            }


        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

    }
}
