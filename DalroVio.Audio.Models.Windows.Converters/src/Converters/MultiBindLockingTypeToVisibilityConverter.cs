/*
 * Combines several bound values into one visibility. The element is shown only if every bound
 * boolean is true and no bound LockingType is DisabledByManager. Nulls and values of other types
 * are ignored, so an empty or all-null array shows the element. Only a null array leaves the
 * target unchanged.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Windows;
    using global::System.Windows.Data;

    using DalroVio.Entities.Components;

    public class MultiBindLockingTypeToVisibilityConverter : IMultiValueConverter
    {

        #region Constructor

        private MultiBindLockingTypeToVisibilityConverter() { }

        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly MultiBindLockingTypeToVisibilityConverter _Instance = new MultiBindLockingTypeToVisibilityConverter();
        }

        public static MultiBindLockingTypeToVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Public Methods

        public virtual Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            if (values != null)
            {
                var enabled = true;
                // Because enabled is part of the loop condition, the loop stops at the first
                // failing value, and later values can't turn the element back on.
                for (var i = 0; i < values.Length && enabled; i++)
                {
                    if (values[i] != null)
                    {
                        if (values[i] is bool)
                        {
                            // Values true and false give Hidden.
                            enabled = enabled && ((bool)values[i] == true);
                        }
                        else if (values[i] is LockingType)
                        {
                            // Every locking state other than DisabledByManager keeps the element
                            // visible.
                            enabled = enabled && ((LockingType)values[i] != LockingType.DisabledByManager);
                        }
                    }
                }

                // Hidden keeps the element's layout slot reserved.
                return enabled ? Visibility.Visible : Visibility.Hidden;
            }

            return Binding.DoNothing;
        }

        public virtual Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
