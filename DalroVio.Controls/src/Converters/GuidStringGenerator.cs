/*
 * Ignores its inputs and returns a newly generated GUID string on every conversion, so each
 * evaluation of the binding produces a different identifier. Converting back throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    public class GuidStringGenerator : IValueConverter
    {
        #region Singleton implementation

        public static GuidStringGenerator Default => Instancer._Instance;

        private static class Instancer
        {
            static Instancer()
            {
            }

            internal static readonly GuidStringGenerator _Instance = new GuidStringGenerator();
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The default ToString format is 32 hex digits grouped by hyphens.
            return Guid.NewGuid().ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
