/*
 * Maps a LockingType to Visibility, hiding the view only for Blocked. The Not instance swaps
 * Visible and Hidden through the m_not flag. Both instances are created in the nested Instancer
 * class, and the private constructor prevents others.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components.Converters
{
    [ValueConversion(typeof(LockingType), typeof(Visibility))]
    public class LockingTypeToVisibilityConverter : IValueConverter
    {
        #region Instance definition
        private static class Instancer
        {
            internal static readonly LockingTypeToVisibilityConverter _Instance = new LockingTypeToVisibilityConverter(false);
            internal static readonly LockingTypeToVisibilityConverter _Not = new LockingTypeToVisibilityConverter(true);
        }

        public static LockingTypeToVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        public static LockingTypeToVisibilityConverter Not
        {
            get { return Instancer._Not; }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// Set only by the constructor. It inverts the result for recognised lock types only.
        /// </summary>
        private bool m_not;

        #endregion

        #region Constructors

        private LockingTypeToVisibilityConverter(bool not)
            : base()
        {
            m_not = not;
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is LockingType))
                return Binding.DoNothing;

            Visibility res;
            LockingType lockType = (LockingType)value;
            bool showView;
            switch (lockType)
            {
                case LockingType.Blocked:
                    showView = false;
                    break;
                case LockingType.Unlocked:
                case LockingType.Total:
                case LockingType.ProtectedArea:
                    showView = true;
                    break;
                // Unrecognised values leave the target unchanged before inversion is applied, so
                // Not also yields DoNothing for them.
                default:
                    return Binding.DoNothing;
            }

            if (m_not)
                showView = !showView;

            // Hidden rather than Collapsed, so WPF still reserves layout space for a blocked view.
            res = showView ? Visibility.Visible : Visibility.Hidden;

            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This conversion is not supported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
