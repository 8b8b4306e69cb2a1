/*
 * Shows an element only while a bound LockingType is NONE. Any other locking value returns Hidden,
 * which keeps the element's layout space, unlike Collapsed. Values of other types leave the target
 * unchanged.
 */
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class DampingLockStateToVisibilityConverter
        : IValueConverter
    {
        public static DampingLockStateToVisibilityConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly DampingLockStateToVisibilityConverter _Instance = new DampingLockStateToVisibilityConverter();
        }

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is LockingType valueToLocked) return (valueToLocked == LockingType.NONE) ? Visibility.Visible : Visibility.Hidden;

            // Values that are not a LockingType, including null, return Binding.DoNothing.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the forward direction is supported.
            throw new NotSupportedException("Cannot convert back from visibility value to double");
        }

        #endregion
    }
}
