using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace DalroVio.ArmoniaProMan.Common.Converters
{
    /// <summary>
    /// Turns a zero-based number into letters as columns are named: 0 is "A", 25 is "Z", 26 is "AA";
    /// and back. A negative number or anything that is not a number gives null.
    /// </summary>
    public class NumberToAlphabetConverter : IValueConverter
    {
        public static readonly NumberToAlphabetConverter Default = new NumberToAlphabetConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int number) || number < 0)
                return null;

            var letters = new StringBuilder();
            // Bijective base 26: each step takes one letter and carries the rest.
            for (var n = number + 1; n > 0; n = (n - 1) / 26)
                letters.Insert(0, (char)('A' + (n - 1) % 26));

            return letters.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string letters) || letters.Length == 0)
                return null;

            var n = 0;
            foreach (var c in letters.ToUpperInvariant())
            {
                if (c < 'A' || c > 'Z')
                    return null;
                n = n * 26 + (c - 'A' + 1);
            }

            return n - 1;
        }
    }
}
