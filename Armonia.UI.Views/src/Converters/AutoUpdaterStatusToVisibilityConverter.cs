/*
 * Turns a bound AutoUpdaterStatus into WPF Visibility by testing it against a fixed flag mask. Two
 * shared instances are exposed, and the private constructor means no others can be created: one
 * shows the element when idle, the other during busy updater states.
 */
using System;
using System.Windows.Data;
using System.Windows;
using DalroVio.AutoUpdate.Enums;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// convertitore di <see cref="AutoUpdaterStatus"/> in <see cref="Visibility"/>
    /// </summary>
    public class AutoUpdaterStatusToVisibilityConverter : IValueConverter
    {
        public static AutoUpdaterStatusToVisibilityConverter VisibleIfIdle { get { return Instancer._VisibleIfIdle; } }
        public static AutoUpdaterStatusToVisibilityConverter HiddenIfIdle { get { return Instancer._HiddenIfIdle; } }


        private static class Instancer
        {
            internal static readonly AutoUpdaterStatusToVisibilityConverter _VisibleIfIdle = new AutoUpdaterStatusToVisibilityConverter(AutoUpdaterStatus.Idle);
            /// <summary>
            /// The four states are OR-ed into one mask, so a value holding any of them matches.
            /// </summary>
            internal static readonly AutoUpdaterStatusToVisibilityConverter _HiddenIfIdle = new AutoUpdaterStatusToVisibilityConverter(AutoUpdaterStatus.Checking | AutoUpdaterStatus.Downloading | AutoUpdaterStatus.Extracting | AutoUpdaterStatus.Installing);
        }


        private AutoUpdaterStatus m_status;
        private AutoUpdaterStatusToVisibilityConverter(AutoUpdaterStatus status) { m_status = status; }

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Any flag shared with the mask gives Visible; none gives Hidden, which still
                // reserves layout space.
                return (((AutoUpdaterStatus)value & m_status) != 0) ? Visibility.Visible : Visibility.Hidden;
            }
            catch
            {
                // Casting null or a non-status value throws, and DoNothing leaves the target
                // property unchanged.
                return Binding.DoNothing;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
