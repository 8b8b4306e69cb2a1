using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Returns the largest of the bound Z indexes; values that are not numbers are skipped, and with no
    /// number at all the target keeps its value.
    /// </summary>
    public class MaxZIndexMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int? result = null;

            if (values != null)
            {
                foreach (var value in values)
                {
                    if (value == null || value == DependencyProperty.UnsetValue)
                    {
                        continue;
                    }

                    int zIndex;
                    if (value is int)
                    {
                        zIndex = (int)value;
                    }
                    else if (!int.TryParse(System.Convert.ToString(value, culture), NumberStyles.Integer, culture, out zIndex))
                    {
                        continue;
                    }

                    if (result == null || zIndex > result.Value)
                    {
                        result = zIndex;
                    }
                }
            }

            return result.HasValue ? result.Value : Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
