using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Windows;

// ReSharper disable once CheckNamespace
namespace DalroVio.Controls.Designer;

/// <summary>
/// Converts the locked state of the current selection in a designer canvas into a boolean value that can be bindec to a check button
/// </summary>
public class SelectionLockStateToBooleanConverter : IValueConverter
{
    #region Singleton implementation
    private static class Instancer
    {
        internal static readonly SelectionLockStateToBooleanConverter _Instance = new SelectionLockStateToBooleanConverter();
    }

    /// <summary>
    /// Gets the instance of the SelectionLockStateToBooleanConverter that matches this type
    /// </summary>
    public static SelectionLockStateToBooleanConverter Default => Instancer._Instance;
    #endregion

    /// <summary>
    /// True only when there is at least one selection and every realized selected container is
    /// locked. Unrealized containers are skipped, and a value without a DesignerBox ancestor leaves
    /// the target unchanged.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is UIElement element)
        {
            var parentDesigner = VisualTreeHelper.FindUp<DesignerBox>(element).FirstOrDefault();

            if (parentDesigner != null)
            {
                bool lockAllItems = false;

                if (parentDesigner.SelectedItems.Count > 0)
                {
                    lockAllItems = true;
                    foreach (var item in parentDesigner.SelectedItems)
                    {
                        if (parentDesigner.ItemContainerGenerator.ContainerFromItem(item) is DesignerBoxItem designerBoxItem)
                        {
                            if (!designerBoxItem.IsLocked)
                            {
                                lockAllItems = false;
                                break;
                            }
                        }
                    }
                }
                return lockAllItems;
            }
        }
        return Binding.DoNothing;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Unable to convert back a boolean value to the current selection lock state");
    }
}
