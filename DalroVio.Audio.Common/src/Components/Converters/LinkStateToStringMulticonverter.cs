/*
 * Multi-binding converter that shows a second bound value only while a LinkState is Inactive.
 * Otherwise it shows "-". Malformed input leaves the target unchanged, and converting back throws.
 */
using System;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Components.Converters
{
    [ValueConversion(typeof(LinkState), typeof(String))]
    public class LinkStateToStringMulticonverter : IMultiValueConverter
    {
        #region Instance definition
        private static class Instancer
        {
            internal static readonly LinkStateToStringMulticonverter _Instance = new LinkStateToStringMulticonverter();
        }

        public static LinkStateToStringMulticonverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two values are required, and the first must already be a LinkState. Any
            // other shape falls through to Binding.DoNothing.
            if (values != null && values.Length == 2 && values[0] is LinkState)
            {
                LinkState status = (LinkState)values[0];

                // For example, Inactive with 5 gives "5", Inactive with null gives "-", and any
                // other state gives "-" whatever the second value is.
                if (status != LinkState.Inactive || values[1] == null)
                {
                    return "-";
                }
                else
                {
                    return values[1].ToString();
                }
            }
            // Value is not valid.
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // This conversion is not supported.
            throw new NotSupportedException("Cannot convert back from bool to ProtectionType");
        }

        #endregion
    }
}
