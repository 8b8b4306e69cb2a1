using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Markup.Localization
{
    /// <summary>
    /// Converts from an <c cref="Enum"/> value to a <c cref="string"/> LocalizationInfo key.
    /// Used by the WML language.
    /// </summary>
    [ValueConversion(typeof(Enum), typeof(string))]
    public class EnumToKeyWMLConverter : IValueConverter
    {
        // for thread safety and lazy instantiation
        static class Instancer
        {
            /// <summary>
            /// Built when Default is first read, since a nested static class only initializes on
            /// first access.
            /// </summary>
            internal readonly static EnumToKeyWMLConverter _Instance = new EnumToKeyWMLConverter();
        }
        public static EnumToKeyWMLConverter Default => Instancer._Instance;

        public object? Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Optional parameter: key prefix/suffix
            var subClass = parameter as string;

            // Null or non-enum values yield Binding.DoNothing, so the target keeps its previous
            // value instead of receiving null.
            if (value is Enum enumValue)
                return LocalizationManager.GetEnumLocalizationKey(enumValue, subClass);
            else
                return Binding.DoNothing; // abort the binding, keep the old value.
        }
        /// <summary>
        /// Keys are one-way output, so any TwoWay use throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
            => throw new NotSupportedException("Cannot convert back a key to an actual" + typeof(Enum).Name + "value");
    }

    /// <summary>
    /// Like <c cref="EnumToKeyWMLConverter"/> but append a suffixes that indicates to use the short version 
    /// of the LocalizationInfo if it exists.
    /// </summary>
    [ValueConversion(typeof(Enum), typeof(string))]
    public class EnumToKeyWMLShortConverter : IValueConverter
    {
        // for thread safety and lazy instantiation
        static class Instancer
        {
            internal readonly static EnumToKeyWMLShortConverter _Instance = new EnumToKeyWMLShortConverter();
        }
        public static EnumToKeyWMLShortConverter Default => Instancer._Instance;

        public object? Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Delegates to the shared instance so prefix or suffix handling from the parameter
            // stays identical.
            var normal = EnumToKeyWMLConverter.Default.Convert(value, targetType, parameter, culture);
            // Only string results get the suffix; DoNothing passes through untouched, so a key
            // "Color_Red" becomes "Color_Red_short".
            return normal is string ? ((string)normal) + "_short" : normal;
        }

        /// <summary>
        /// Keys are one-way output, so any TwoWay use throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
            => throw new NotSupportedException("Cannot convert back a key to an actual" + typeof(Enum).Name + "value");
    }
}
