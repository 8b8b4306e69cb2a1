/*
 * Translates one-to-one between the DockSide enum and WPF's Dock enum in both directions. Each of
 * the four sides maps to the side of the same name. Any other value throws
 * InvalidOperationException rather than falling back to a default.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using DalroVio.MVVM.Enums;

namespace Armonia.UI.Views.Converters
{
    public class DockSideConverter: IValueConverter
    {
        public static DockSideConverter Default => Instancer._Instance;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The direct unboxing cast throws on a null value or on a value that is not a
            // DockSide, before the switch is reached.
            DockSide dockSide = (DockSide)value;
            switch (dockSide)
            {
                case DockSide.Bottom:
                    return Dock.Bottom;
                case DockSide.Left:
                    return Dock.Left;
                case DockSide.Right:
                    return Dock.Right;
                case DockSide.Top:
                    return Dock.Top;
                default:
                    // Reached by any numeric DockSide value outside the four named members.
                    throw new InvalidOperationException(string.Format("Unable to convert {0} into a valid {1}", dockSide, typeof(System.Windows.Controls.Dock)));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // As in Convert, the value must be a boxed Dock, or the cast throws.
            Dock dock = (Dock)value;
            switch (dock)
            {
                case Dock.Bottom:
                    return DockSide.Bottom;
                case Dock.Left:
                    return DockSide.Left;
                case Dock.Right:
                    return DockSide.Right;
                case Dock.Top:
                    return DockSide.Top;
                default:
                    throw new InvalidOperationException(string.Format("Unable to convert {0} into a valid {1}", dock, typeof(DockSide)));
            }
        }
        #endregion
        #region Singleton

        static class Instancer
        {
            internal static readonly DockSideConverter _Instance = new DockSideConverter();
        }

        #endregion
    }
}
