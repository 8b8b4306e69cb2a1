/*
 * Looks up localised text for an enum value in a LocalizationSource passed as the converter
 * parameter. An optional second bound value selects a key variant.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Common.Converters
{
    [ValueConversion(typeof (Enum), typeof (string))]
    public class EnumToLocalizatedTextMultiConverter : IMultiValueConverter
    {
        public static EnumToLocalizatedTextMultiConverter Default
        {
            get { return Instancer._Instance; }
        }
        #region IValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The target is left unchanged when the values array is empty, when the first value is
            // not an enum, or when the parameter is not a LocalizationSource.
            if (values.Length < 1)
                return Binding.DoNothing;
            var enumObject = values[0] as Enum;
            // The variant comes from the second value's ToString and is lowercased later. A
            // missing or null second value gives a key with no suffix.
            var type = values.Length > 1 && values[1] != null ? values[1].ToString() : null;
            var context = parameter as LocalizationSource;

            if (enumObject == null || context == null)
                return Binding.DoNothing;

            if (type != null)
                type = "_" + type.ToLower();
            // Only the enum type name is uppercased. The value text keeps its case and loses its
            // flag separators, so a type Mode with flags Low|High and variant "Short" gives
            // MODE_LowHigh_short.
            return LocalizationManager.GetResource<string>(context, enumObject.GetType().Name.ToUpper() + "_" + enumObject.ToString().Replace(", ", String.Empty) + type); // All caps, con tutti i flags messi assieme senza spazi
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a key to an actual" + typeof (Enum).Name + "value");
        }

        #endregion

        private static class Instancer
        {
            internal static readonly EnumToLocalizatedTextMultiConverter _Instance = new EnumToLocalizatedTextMultiConverter();
        }
    }
}
