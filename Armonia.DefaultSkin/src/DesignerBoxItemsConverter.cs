/*
 * Maps a MenuItem to its first child item and leaves the target unchanged for any other value.
 * Converting back is not supported and always throws.
 */
using DalroVio.Controls;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Armonia.DefaultSkin
{
    public class DesignerBoxItemsConverter : IValueConverter
    {
        private static class Instancer
        {
            internal readonly static DesignerBoxItemsConverter _Instance = new DesignerBoxItemsConverter();
        }

        public static DesignerBoxItemsConverter Default { get { return Instancer._Instance; } }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MenuItem menuItem)
            {
                // Items[0] throws ArgumentOutOfRangeException when the menu item has no children.
                return menuItem.Items[0];
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot retrieve the source reference, given the designer box selection");
        }
    }
}
