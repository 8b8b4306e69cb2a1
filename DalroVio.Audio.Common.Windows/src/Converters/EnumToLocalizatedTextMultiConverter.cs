/*
 * Looks up localized text for an enum value in the LocalizationSource passed as the converter
 * parameter. An optional second bound value chooses a variant of the key. No values, a non-enum
 * first value or a missing source leave the target unchanged.
 */
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    [ValueConversion(typeof(Enum), typeof(string))]
    public class EnumToLocalizatedTextMultiConverter : IMultiValueConverter
    {
        #region Static properties
        public static EnumToLocalizatedTextMultiConverter Default { get => Instancer._Instance; }
        #endregion

        #region Public methods
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if(values.Length < 1)
            {
                return Binding.DoNothing;
            }

            Enum value = values[0] as Enum;
            // A null or missing second value means no suffix at all, not an empty one.
            string targetValue = values.Length>1 && values[1] !=null ? values[1].ToString() : null;
            LocalizationSource source = parameter as LocalizationSource;

            if (value == null || source == null)
            {
                return Binding.DoNothing;
            }


            // The key is the enum type name uppercased, an underscore, the value's text with ", "
            // removed, then the optional lowercased suffix. Example: a flags value "Left, Right"
            // of type Side with variant "Short" gives SIDE_LeftRight_short.
            if (targetValue != null)
            {
                targetValue = "_" + targetValue.ToLower();
            }

            return LocalizationManager.GetResource<string>(source, value.GetType().Name.ToUpper()
                + "_" + value.ToString().Replace(", ",string.Empty) + targetValue);
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a key to an actual" + typeof(Enum).Name + "value");
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly EnumToLocalizatedTextMultiConverter _Instance = new EnumToLocalizatedTextMultiConverter();

            #endregion
        }

        #endregion
    }
}
