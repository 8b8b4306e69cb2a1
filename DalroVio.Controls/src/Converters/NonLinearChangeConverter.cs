/*
 * Maps an int through a step table passed as the parameter "x1,y1,x2,y2,...": the first pair whose
 * x is at least the value supplies the output. With "10,1,20,5", 7 becomes 1, 15 becomes 5, and 25
 * yields DoNothing because no x reaches it.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(int), typeof(int))]
    public class NonLinearChangeConverter : IValueConverter
    {
        public static NonLinearChangeConverter Default => Instancer._Instance;
        
        
        private static class Instancer
        {
            internal static readonly NonLinearChangeConverter _Instance = new NonLinearChangeConverter();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value != null && value is int && parameter is string)
            {
                var v = (int)value;
                var p = ((string)parameter).Split(',');

                // odd number of parameters don't match to x,y format
                if (p.Length % 2 == 0)
                {
                    // Pairs are tested in order, so later pairs only matter if the x values
                    // ascend.
                    for (int i = 0; i < p.Length; i+=2)
                    {
                        // Convert.ToInt32 throws FormatException on a non-numeric entry.
                        if (v <= System.Convert.ToInt32(p[i]))
                        {
                            return System.Convert.ToInt32(p[i + 1]);
                        }
                    }
                }
            }

            // Reached for a non-int value, a non-string parameter, an odd entry count, or a value
            // above every x. The target then keeps its value.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
