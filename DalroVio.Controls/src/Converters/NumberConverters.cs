/*
 * Provides WPF value converters that turn numbers into display values: compact text with a binary
 * or decimal unit prefix (and back), localized ordinals, formula results, negated numbers, bar
 * lengths, arithmetic results, a Thickness and a Visibility. The two compact-text converters read
 * their settings from a parameter object, given directly or parsed from text such as
 * "{Name1,Name2}2". That object holds the allowed prefix enum values as an ascending int array
 * plus an optional rounding count. Convert picks the largest allowed value not above the floor
 * logarithm of the input. Each converter exposes shared instances through static properties backed
 * by a private nested holder class.
 */
using DalroVio.Controls.Localization;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Formats a number as a value scaled by a binary prefix followed by the prefix symbol. The
    /// BinaryUnitMeasurePrefix values are compared as base-2 exponents against floor(log2(value)).
    /// </summary>
    public class NumberToCompactBinaryTextConverter : IValueConverter
    {
        #region static members

        static readonly int[] m_PowersOf2 = Enum.GetValues(typeof(BinaryUnitMeasurePrefix))
                                                .Cast<int>()
                                                .ToSortedList()
                                                .ToArray();
        #endregion

        #region public static properties

        /// <summary>
        /// Shared instance. The class has an implicit public constructor, so XAML can also create
        /// its own instances.
        /// </summary>
        public static NumberToCompactBinaryTextConverter Default
        {
            // The instance is created by the holder's type initializer, which runs at most once
            // and before the field is first read.
            get { return Instancer._Instance; }
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning Binding.DoNothing makes WPF leave the target property unchanged.
            if (value == null)
                return Binding.DoNothing;

            // Zero is excluded because its logarithm is negative infinity. Zero, and values that
            // TryConvertTo cannot turn into a double, are shown with their own ToString.
            if (value.TryConvertTo(out double d) && d != 0.0)
            {
                var parameters = GetConverterParameter(parameter);
                // Floor of the base-2 logarithm, e.g. d = 5000 gives log2 ≈ 12.29 and powOf2 = 12.
                int powOf2 = (int)Math.Floor(Math.Log(d) / Math.Log(2));
                // Array.BinarySearch needs PowersOf2 in ascending order. An exact match returns
                // its index; otherwise it returns the bitwise complement of the insertion point.
                int index = Array.BinarySearch(parameters.PowersOf2, powOf2);

                // Picks the nearest exponent below the value. With exponents {0,10,20} and powOf2
                // = 12, BinarySearch returns ~2, so ~index - 1 = 1 and exponent 10 is used. For d
                // = 0.5, powOf2 = -1 and the insertion point is 0, so the result is -1, which
                // ClampMin raises to 0: values below the smallest exponent use the smallest one.
                if (index < 0)
                    index = (~index - 1).ClampMin(0);

                // The chosen int is cast back to the enum so GenerateString can read its
                // multiplier and symbol.
                return GenerateString(d, parameters.DecimalPlaces, (BinaryUnitMeasurePrefix)parameters.PowersOf2[index]);
            }
            else
                return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Binding.DoNothing;

            if (value is string str && !string.IsNullOrEmpty(str))
            {
                // Text that parses whole as a number has no prefix, as for zero or unprefixed
                // values, and is returned unscaled.
                if (double.TryParse(str, out double plainValue))
                    return plainValue;

                // Otherwise the last character is taken as the prefix symbol and the rest as the
                // number, so a symbol must be exactly one character to round-trip. Other input
                // without a matching symbol yields Binding.DoNothing.
                var strValue = str[..^1];
                var strPrefix = str.Substring(str.Length - 1, 1);

                // The first enum member whose symbol equals the last character wins. If its number
                // part does not parse, the loop stops and DoNothing is returned, so later members
                // are not tried.
                foreach (BinaryUnitMeasurePrefix prefixPowerOf2 in Enum.GetValues(typeof(BinaryUnitMeasurePrefix)))
                {
                    if (prefixPowerOf2.GetSymbol().Equals(strPrefix))
                    {
                        if (!double.TryParse(strValue, out double resultValue))
                            break;

                        // Undoes the division done in GenerateString. Any rounding applied there
                        // is not recovered.
                        return resultValue * prefixPowerOf2.GetMultiplier();
                    }
                }
            }

            return Binding.DoNothing;
        }

        #region private methods

        /// <summary>
        /// A string parameter is parsed, and a ready parameter object is used as is. Anything else,
        /// including text that fails to parse, falls back to a default with every enum prefix
        /// allowed and no rounding.
        /// </summary>
        private NumberToCompactBinaryTextConverterParameter GetConverterParameter(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is string str)
                {
                    if (NumberToCompactBinaryTextConverterParameter.TryParse(str, out var param))
                        return param;
                }
                else if (parameter is NumberToCompactBinaryTextConverterParameter nparam)
                    return nparam;
            }

            // The parameterless call passes an empty params array, which the Prefixes setter
            // replaces with all enum values.
            return new NumberToCompactBinaryTextConverterParameter();
        }

        /// <summary>
        /// Divides by the prefix multiplier, optionally rounds, and appends the prefix symbol.
        /// </summary>
        private string GenerateString(double value, int? decimalPlaces, BinaryUnitMeasurePrefix prefix)
        {
            string outputValue;

            // A prefix whose value is 0 leaves the number undivided and adds no symbol.
            if (prefix != 0)
            {
                value /= prefix.GetMultiplier();

                // Rounding happens after scaling, so DecimalPlaces counts digits of the scaled
                // number, not of the raw value.
                if (decimalPlaces != null)
                    value = value.Round(decimalPlaces.Value);

                // double.ToString() uses the current culture; ConvertBack's double.TryParse uses
                // it too, so both sides agree on the decimal separator.
                outputValue = value.ToString() + prefix.GetSymbol();
            }
            else
                outputValue = value.ToString();

            return outputValue;
        }
        #endregion


        #region private nested class

        /// <summary>
        /// Holder type whose static field keeps the single shared converter.
        /// </summary>
        private static class Instancer
        {
            internal static readonly NumberToCompactBinaryTextConverter _Instance = new();
        }
        #endregion
    }

    /// <summary>
    /// Settings for NumberToCompactBinaryTextConverter: which prefixes may be chosen and how many
    /// decimals to keep after scaling.
    /// </summary>
    public class NumberToCompactBinaryTextConverterParameter
    {
        /// <summary>
        /// Allowed prefix values as ints in ascending order; never empty after construction,
        /// because the Prefixes setter fills in all enum values.
        /// </summary>
        private int[] m_PowersOf2;

        #region static methods

        /// <summary>
        /// Same as TryParse but throws InvalidProgramException when the text is not accepted.
        /// </summary>
        public static NumberToCompactBinaryTextConverterParameter Parse(string str)
        {
            if (!NumberToCompactBinaryTextConverterParameter.TryParse(str, out NumberToCompactBinaryTextConverterParameter param))
                throw new InvalidProgramException("Could not parse string to a valid " + typeof(NumberToCompactBinaryTextConverterParameter) + " object");

            return param;
        }

        /// <summary>
        /// Accepts "{Name1,Name2,...}N", where the braces list enum names and N is an optional
        /// integer decimal count. For example, "{A,B}2" gives prefixes A and B with 2 decimals, and
        /// "3" alone gives every prefix with 3 decimals. Null or empty text returns false.
        /// </summary>
        public static bool TryParse(string str, out NumberToCompactBinaryTextConverterParameter parameter)
        {
            if (!string.IsNullOrEmpty(str))
            {
                bool isValid = false;
                int? decimalPlaces = null;
                var prefixes = new List<BinaryUnitMeasurePrefix>();

                int startIndex = 0;
                int nStart = str.IndexOf('{');

                if (nStart >= 0)
                {
                    // The closing brace is searched from the opening one. Without it, startIndex
                    // stays 0 and the whole text is read as the decimal count.
                    int nEnd = str.IndexOf('}', nStart);

                    if (nEnd >= 0)
                    {
                        // The decimal count, if any, is read from just after the closing brace.
                        startIndex = nEnd + 1;
                        string measuresStr = str.Substring(nStart + 1, nEnd - nStart - 1);
                        // Empty braces "{}" give one empty item, which Enum.Parse rejects, so the
                        // list counts as invalid.
                        string[] measures = measuresStr.Split(',');

                        foreach (var item in measures)
                        {
                            try
                            {
                                // Enum.Parse throws for a name it cannot match. The catch turns
                                // that into isValid = false and stops reading further names.
                                prefixes.Add((BinaryUnitMeasurePrefix)Enum.Parse(typeof(BinaryUnitMeasurePrefix), item));
                                isValid = true;
                            }
                            catch
                            {
                                isValid = false;
                                break;
                            }
                        }
                    }
                }

                // A trailing integer sets isValid to true on its own. The result is therefore
                // accepted when the text after the braces parses as an integer, or when every name
                // in the braces parsed.
                if (startIndex < str.Length)
                {
                    var decimalStr = str.Substring(startIndex);

                    if (int.TryParse(decimalStr, out int n))
                    {
                        decimalPlaces = n;
                        isValid = true;
                    }
                }

                if (isValid)
                {
                    // An empty prefix list here means every prefix, through the Prefixes setter.
                    parameter = new NumberToCompactBinaryTextConverterParameter(decimalPlaces, prefixes.ToArray());
                    return true;
                }
            }

            parameter = null;
            return false;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Returned directly, not copied, so callers can change the stored order that BinarySearch
        /// relies on.
        /// </summary>
        public int[] PowersOf2
        {
            get { return m_PowersOf2; }
        }

        /// <summary>
        /// Exposes the stored ints as enum values; the setter stores them as ints in ascending
        /// order.
        /// </summary>
        public BinaryUnitMeasurePrefix[] Prefixes
        {
            get { return m_PowersOf2.Cast<BinaryUnitMeasurePrefix>().ToArray(); }
            set
            {
                // Null or empty input means all enum members are allowed, which keeps PowersOf2
                // non-empty for the index lookup in Convert.
                if (value == null || value.Length == 0)
                    value = (BinaryUnitMeasurePrefix[])Enum.GetValues(typeof(BinaryUnitMeasurePrefix));

                m_PowersOf2 = value.Cast<int>().AsSortedList().ToArray();
            }
        }

        public int? DecimalPlaces { get; set; }

        private bool UseLegacySymbols { get; set; }
        #endregion

        public NumberToCompactBinaryTextConverterParameter(params BinaryUnitMeasurePrefix[] prefixes)
            : this(decimalPlaces: null, prefixes)
        { }

        /// <summary>
        /// Called with no prefixes, the params array is empty and every prefix becomes allowed.
        /// </summary>
        public NumberToCompactBinaryTextConverterParameter(int? decimalPlaces, params BinaryUnitMeasurePrefix[] prefixes)
        {
            Prefixes = prefixes;
            DecimalPlaces = decimalPlaces;
            UseLegacySymbols = true;
        }
    }

    /// <summary>
    /// Formats a number as a value scaled by a decimal prefix plus its symbol. The
    /// DecimalUnitMeasurePrefix values are compared as base-10 exponents against
    /// floor(log10(value)).
    /// </summary>
    public class NumberToCompactDecimalTextConverter : IValueConverter
    {
        #region static members

        static readonly int[] m_PowersOf10 = Enum.GetValues(typeof(DecimalUnitMeasurePrefix))
                                                .Cast<int>()
                                                .ToSortedList()
                                                .ToArray();
        #endregion

        #region public static properties

        /// <summary>
        /// Shared instance; the class also has an implicit public constructor.
        /// </summary>
        public static NumberToCompactDecimalTextConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null leaves the target unchanged.
            if (value == null)
                return Binding.DoNothing;

            // Zero and values not convertible to double are returned as their ToString text, since
            // log10(0) is negative infinity.
            if (value.TryConvertTo(out double d) && d != 0.0)
            {
                var parameters = GetConverterParameter(parameter);
                // E.g. d = 123456 gives log10 ≈ 5.09 and powOf10 = 5.
                int powOf10 = (int)Math.Floor(Math.Log10(d));
                // With exponents {0,3,6} and powOf10 = 5, BinarySearch returns ~2, so index
                // becomes 1 and exponent 3 is used. Values below the smallest exponent clamp to
                // index 0.
                int index = Array.BinarySearch(parameters.PowersOf10, powOf10);

                if (index < 0)
                    index = (~index - 1).ClampMin(0);

                return GenerateString(d, parameters.DecimalPlaces, (DecimalUnitMeasurePrefix)parameters.PowersOf10[index]);
            }
            else
                return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Binding.DoNothing;

            if (value is string str && !string.IsNullOrEmpty(str))
            {
                // Text that parses whole as a number has no prefix and is returned unscaled.
                if (double.TryParse(str, out double plainValue))
                    return plainValue;

                // Same single-character suffix rule as the binary converter: otherwise the final
                // character must be a prefix symbol.
                var strValue = str[..^1];
                var strPrefix = str.Substring(str.Length - 1, 1);

                // The first member with a matching symbol decides; an unparsable number part ends
                // the search with DoNothing.
                foreach (DecimalUnitMeasurePrefix prefixPowerOf10 in Enum.GetValues(typeof(DecimalUnitMeasurePrefix)))
                {
                    if (prefixPowerOf10.GetSymbol().Equals(strPrefix))
                    {
                        if (!double.TryParse(strValue, out double resultValue))
                            break;

                        // Multiplies back by the prefix multiplier; rounding done on the way out
                        // is not recovered.
                        return resultValue * prefixPowerOf10.GetMultiplier();
                    }
                }
            }

            return Binding.DoNothing;
        }

        #region private methods

        /// <summary>
        /// Uses a parameter object as given or parses a string. Anything else, or text that fails
        /// to parse, falls back to all prefixes with no rounding.
        /// </summary>
        private NumberToCompactDecimalTextConverterParameter GetConverterParameter(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is string str)
                {
                    if (NumberToCompactDecimalTextConverterParameter.TryParse(str, out var param))
                        return param;
                }
                else if (parameter is NumberToCompactDecimalTextConverterParameter nparam)
                    return nparam;
            }

            // An empty array makes the Prefixes setter allow every DecimalUnitMeasurePrefix
            // member.
            var array = Array.Empty<DecimalUnitMeasurePrefix>();

            return new NumberToCompactDecimalTextConverterParameter(array);
        }

        /// <summary>
        /// Scales by the prefix multiplier, rounds the scaled value if DecimalPlaces is set, and
        /// appends the symbol. A prefix of value 0 prints the raw number.
        /// </summary>
        private string GenerateString(double value, int? decimalPlaces, DecimalUnitMeasurePrefix prefix)
        {
            string outputValue;

            if (prefix != 0)
            {
                value /= prefix.GetMultiplier();

                if (decimalPlaces != null)
                    value = value.Round(decimalPlaces.Value);

                outputValue = value.ToString() + prefix.GetSymbol();
            }
            else
                outputValue = value.ToString();

            return outputValue;
        }

        #endregion


        #region private nested class

        /// <summary>
        /// Holder whose static field keeps the shared converter.
        /// </summary>
        private static class Instancer
        {
            internal static readonly NumberToCompactDecimalTextConverter _Instance = new();
        }

        #endregion
    }

    /// <summary>
    /// Settings for NumberToCompactDecimalTextConverter, with the same text format and fallbacks as
    /// the binary parameter class.
    /// </summary>
    public class NumberToCompactDecimalTextConverterParameter
    {
        #region private fields

        /// <summary>
        /// Allowed prefix values as ints in ascending order, as Array.BinarySearch in Convert
        /// requires.
        /// </summary>
        private int[] m_PowersOf10;

        #endregion

        #region static methods

        /// <summary>
        /// Throws InvalidProgramException when TryParse rejects the text.
        /// </summary>
        public static NumberToCompactDecimalTextConverterParameter Parse(string str)
        {
            if (!NumberToCompactDecimalTextConverterParameter.TryParse(str, out var param))
                throw new InvalidProgramException("Could not parse string to a valid " + typeof(NumberToCompactDecimalTextConverterParameter) + " object");
            return param;
        }

        /// <summary>
        /// Reads "{Name1,...}N". A failing name clears isValid and stops the name loop, and a
        /// trailing integer sets isValid again. For example, "2" alone yields all prefixes with 2
        /// decimals.
        /// </summary>
        public static bool TryParse(string str, out NumberToCompactDecimalTextConverterParameter parameter)
        {
            if (!string.IsNullOrEmpty(str))
            {
                bool isValid = false;
                int? decimalPlaces = null;
                var prefixes = new List<DecimalUnitMeasurePrefix>();

                int nStart = str.IndexOf('{');
                int startIndex = 0;

                if (nStart >= 0)
                {
                    // Without a closing brace, startIndex stays 0 and the whole text must parse as
                    // an integer.
                    int nEnd = str.IndexOf('}', nStart);

                    if (nEnd >= 0)
                    {
                        startIndex = nEnd + 1;
                        string measuresStr = str.Substring(nStart + 1, nEnd - nStart - 1);
                        string[] measures = measuresStr.Split(',');

                        foreach (var item in measures)
                        {
                            try
                            {
                                prefixes.Add((DecimalUnitMeasurePrefix)Enum.Parse(typeof(DecimalUnitMeasurePrefix), item));

                                isValid = true;
                            }
                            catch
                            {
                                isValid = false;
                                break;
                            }
                        }
                    }
                }

                if (startIndex < str.Length)
                {
                    var decimalStr = str.Substring(startIndex);

                    if (int.TryParse(decimalStr, out int n))
                    {
                        decimalPlaces = n;
                        isValid = true;
                    }
                }

                if (isValid)
                {
                    parameter = new NumberToCompactDecimalTextConverterParameter(decimalPlaces, prefixes.ToArray());
                    return true;
                }
            }

            parameter = null;
            return false;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Returns the stored array itself, which is kept in ascending order.
        /// </summary>
        public int[] PowersOf10
        {
            get { return m_PowersOf10; }
        }

        public DecimalUnitMeasurePrefix[] Prefixes
        {
            get { return m_PowersOf10.Cast<DecimalUnitMeasurePrefix>().ToArray(); }
            set
            {
                // Null or empty means all enum members, so the array is never empty.
                if (value == null || value.Length == 0)
                    value = (DecimalUnitMeasurePrefix[])Enum.GetValues(typeof(DecimalUnitMeasurePrefix));

                m_PowersOf10 = value.Cast<int>().AsSortedList().ToArray();
            }
        }

        public int? DecimalPlaces { get; set; }

        #endregion

        public NumberToCompactDecimalTextConverterParameter(params DecimalUnitMeasurePrefix[] prefixes)
            : this(decimalPlaces: null, prefixes)
        { }

        /// <summary>
        /// An empty params array selects every prefix; DecimalPlaces null means no rounding.
        /// </summary>
        public NumberToCompactDecimalTextConverterParameter(int? decimalPlaces, params DecimalUnitMeasurePrefix[] prefixes)
        {
            Prefixes = prefixes;
            DecimalPlaces = decimalPlaces;
        }
    }

    /// <summary>
    /// Turns an integer into text with a localized ordinal suffix taken from LocalizationManager
    /// resources.
    /// </summary>
    public class NumberToLocalizedOrdinalFormat : IValueConverter
    {
        #region public static properties

        public static NumberToLocalizedOrdinalFormat Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Private constructor: the converter is reachable only through Default.
        /// </summary>
        private NumberToLocalizedOrdinalFormat()
        { }

        #endregion

        #region public static methods

        /// <summary>
        /// Zero and negative numbers get no suffix. Numbers ending in 11, 12 or 13 take the fourth
        /// suffix before the last digit is looked at, so 112 gets the fourth suffix while 122 gets
        /// the second.
        /// </summary>
        public static string AddOrdinal(int num)
        {
            if (num <= 0) return num.ToString();

            // num % 100 isolates the last two digits, e.g. 213 % 100 = 13.
            switch (num % 100)
            {
                case 11:
                case 12:
                case 13:
                    return num + LocalizationManager.GetResource<string>(TextKeys.Ordinal_Fourth_Suffix);
            }

            // Otherwise the last digit picks the suffix: 1, 2 and 3 have their own keys, and every
            // other digit uses the fourth.
            switch (num % 10)
            {
                case 1:
                    return num + LocalizationManager.GetResource<string>(TextKeys.Ordinal_First_Suffix);
                case 2:
                    return num + LocalizationManager.GetResource<string>(TextKeys.Ordinal_Second_Suffix);
                case 3:
                    return num + LocalizationManager.GetResource<string>(TextKeys.Ordinal_Third_Suffix);
                default:
                    return num + LocalizationManager.GetResource<string>(TextKeys.Ordinal_Fourth_Suffix);
            }
        }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Binding.DoNothing;

            int intValue;

            // Boxed ints are used directly; anything else is parsed from its ToString text, so "7"
            // works but "7.5" gives DoNothing.
            if (value is int intV)
                intValue = intV;
            else if (!int.TryParse(value.ToString(), out intValue))
                return Binding.DoNothing;

            return NumberToLocalizedOrdinalFormat.AddOrdinal(intValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter: conversion back always throws.
            throw new NotImplementedException("Not implemented");
        }

        #endregion

        #region private nested class

        private static class Instancer
        {
            internal static readonly NumberToLocalizedOrdinalFormat _Instance = new();
        }

        #endregion
    }

    /// <summary>
    /// Applies an IMathematicalFormula passed as the binding parameter to the bound number, and
    /// reverses it on the way back.
    /// </summary>
    public class NumberToMathematicalFormulaConverter : IValueConverter
    {
        #region static methods

        public static NumberToMathematicalFormulaConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region constructors

        private NumberToMathematicalFormulaConverter()
        { }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Requires the parameter to be an IMathematicalFormula and the value's text to parse
            // as a double in the current culture; otherwise the target is left unchanged.
            if (parameter is not IMathematicalFormula mathExpression || value == null || !double.TryParse(value.ToString(), out double numVal))
                return Binding.DoNothing;

            return mathExpression.Apply(numVal);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same checks as Convert, then the formula's Reverse maps the edited value back to the
            // source.
            if (parameter is not IMathematicalFormula mathExpression || value == null || !double.TryParse(value.ToString(), out double numVal))
                return Binding.DoNothing;

            return mathExpression.Reverse(numVal);
        }

        #endregion

        #region private nested class

        private static class Instancer
        {
            internal static readonly NumberToMathematicalFormulaConverter _Instance = new();
        }

        #endregion
    }

    /// <summary>
    /// Negates a number. The value must be a boxed double: unboxing any other type, such as an int,
    /// throws InvalidCastException.
    /// </summary>
    [ValueConversion(typeof(object), typeof(Brush))]
    public class NumberToNegativeConverter : IValueConverter
    {
        #region static methods

        public static NumberToNegativeConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
                return ((double)value) * (-1.0);

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter; conversion back always throws.
            throw new NotSupportedException("Cannot convert back from Brush to number");
        }

        #endregion

        #region private nested class

        private static class Instancer
        {
            internal static readonly NumberToNegativeConverter _Instance = new();
        }

        #endregion
    }

    /// <summary>
    /// Maps a value between a minimum and a maximum onto a bar length, with optional mirroring and
    /// a cap that keeps a minimum length free at the end of the chart.
    /// </summary>
    public class NumberToNormalizedValueMultiConverter : IMultiValueConverter
    {
        #region public static properties

        public static NumberToNormalizedValueMultiConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region IMultiValueConverter implementation

        /// <summary>
        /// Expects six values in order: bar value, max value, min value, max bar length, min bar
        /// length and a bool flag. The doubles are unboxed, so each must be a boxed double.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double result = 0;

            // A null or empty array gives 0 instead of reading the indexes below.
            if (values == null || values.Length == 0)
                return result;

            //BarValue
            double actual_value_500 = (double)values[0];

            //MaxValue
            double limit_value_400 = (double)values[1];

            //MinValue
            double minValue = (double)values[2];

            //MaxBarLength
            double chart_length_400 = (double)values[3];

            //MinBarLength
            double minLength = (double)values[4];

            //TryParse = false;
            if (!(bool)values[5])
                return minValue;

            //CheckUpperLimit
            if (actual_value_500 > limit_value_400)
                actual_value_500 = limit_value_400;

            //Check Lower Limit
            if (actual_value_500 < minValue)
                actual_value_500 = minValue;

            // When max equals min, this is 0, and because the clamped value then equals min, the
            // division below gives NaN.
            double diffValue = limit_value_400 - minValue;

            // Linear scaling, e.g. value 250 between 0 and 500 on a 400 length gives 250 * 400 /
            // 500 = 200.
            result = (((actual_value_500 - minValue) * chart_length_400) / diffValue);

            // A parameter that converts to true mirrors the length from the other end, e.g. 200
            // becomes 400 - 200 = 200, and 100 becomes 300.
            if (parameter != null && System.Convert.ToBoolean(parameter))
            {
                result = chart_length_400 - result;
            }

            //Set a minvalue on the bar graph
            if (((result + minLength)) >= chart_length_400)
                result = result - (minLength + 1);

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Multi-binding is one-way; conversion back always throws.
            throw new NotSupportedException();
        }


        #endregion

        #region private nested class

        private static class Instancer
        {
            internal static readonly NumberToNormalizedValueMultiConverter _Instance = new();
        }

        #endregion
    }

    /// <summary>
    /// Combines the bound number with the parameter using one arithmetic operation, chosen per
    /// shared instance, and applies the inverse operation when converting back.
    /// </summary>
    public class NumberToOperationConverter : IValueConverter
    {
        #region static methods

        public static NumberToOperationConverter Subtract
        {
            get { return Instancer._Sub; }
        }

        public static NumberToOperationConverter SubtractReversed
        {
            get { return Instancer._SubRev; }
        }
        public static NumberToOperationConverter DivideReversed
        {
            get { return Instancer._DivRev; }
        }
        public static NumberToOperationConverter Sum
        {
            get { return Instancer._Sum; }
        }

        public static NumberToOperationConverter Multiply
        {
            get { return Instancer._Mul; }
        }

        public static NumberToOperationConverter Divide
        {
            get { return Instancer._Div; }
        }

        public static NumberToOperationConverter Module
        {
            get { return Instancer._Mod; }
        }

        #endregion


        #region private nested type

        /// <summary>
        /// Operation held by each instance; one shared instance exists per member.
        /// </summary>
        enum NumberOperation
        {
            Sum,
            Subtraction,
            Multiplication,
            Division,
            SubtractionReversed,
            DivisionReversed,
            Module
        }
        #endregion

        #region private fields

        /// <summary>
        /// Set once in the private constructor, so each shared instance keeps its operation.
        /// </summary>
        private readonly NumberOperation m_operation;
        #endregion

        #region constructors

        private NumberToOperationConverter(NumberOperation operation)
        {
            m_operation = operation;
        }

        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both a value and a parameter are required; either missing leaves the target
            // unchanged.
            if (value == null || parameter == null)
                return Binding.DoNothing;

            double number, operand;

            // The TryParse results are not checked, and a failed parse leaves 0, so "abc" is
            // treated as 0. Parsing uses the current culture.
            double.TryParse(value.ToString(), out number);
            double.TryParse(parameter.ToString(), out operand);

            switch (m_operation)
            {
                case NumberOperation.Sum:
                    return number + operand;
                case NumberOperation.Subtraction:
                    return number - operand;
                case NumberOperation.Multiplication:
                    return number * operand;
                case NumberOperation.Division:
                    // Double division: dividing by 0 gives infinity or NaN rather than throwing.
                    return number / operand;
                case NumberOperation.SubtractionReversed:
                    // The reversed forms put the parameter first, e.g. parameter 100 and value 30
                    // give 70.
                    return operand - number;
                case NumberOperation.DivisionReversed:
                    return operand / number;
                case NumberOperation.Module:
                    // Uses the floating-point remainder, e.g. 7.5 % 2 = 1.5.
                    return number % operand;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
                return Binding.DoNothing;

            double number, operand;

            double.TryParse(value.ToString(), out number);
            double.TryParse(parameter.ToString(), out operand);

            // Each case undoes its forward operation: Sum subtracts, Subtraction adds, and so on.
            switch (m_operation)
            {
                case NumberOperation.Sum:
                    return number - operand;
                case NumberOperation.Subtraction:
                    return number + operand;
                case NumberOperation.Multiplication:
                    return number / operand;
                case NumberOperation.Division:
                    return number * operand;
                case NumberOperation.SubtractionReversed:
                    // Reversed subtraction is its own inverse: if y = p - x then x = p - y, so the
                    // same formula serves both directions.
                    return operand - number;
                case NumberOperation.DivisionReversed:
                    // Likewise, y = p / x gives x = p / y.
                    return operand / number;
                case NumberOperation.Module:
                    return number % operand;
            }

            return Binding.DoNothing;
        }

        #endregion

        #region private nested class

        private static class Instancer
        {
            internal static readonly NumberToOperationConverter _Div = new(NumberOperation.Division);
            internal static readonly NumberToOperationConverter _Mul = new(NumberOperation.Multiplication);
            internal static readonly NumberToOperationConverter _Sub = new(NumberOperation.Subtraction);
            internal static readonly NumberToOperationConverter _Sum = new(NumberOperation.Sum);
            internal static readonly NumberToOperationConverter _SubRev = new(NumberOperation.SubtractionReversed);
            internal static readonly NumberToOperationConverter _DivRev = new(NumberOperation.DivisionReversed);
            internal static readonly NumberToOperationConverter _Mod = new(NumberOperation.Module);
        }
        #endregion
    }

    /// <summary>
    /// Builds a Thickness by putting the bound value into a text template given as the parameter.
    /// </summary>
    public class NumberToThicknessConverter : IValueConverter
    {
        #region static methods

        public static NumberToThicknessConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region constructors

        private NumberToThicknessConverter()
        { }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Binding.DoNothing;

            // Every "*" in the template is replaced by the value. Without a parameter the template
            // is "*", which yields a uniform thickness.
            var param = parameter?.ToString() ?? "*";

            // For example, template "*,0,*,0" with value 5 becomes "5,0,5,0", which
            // ThicknessConverter reads as left 5, top 0, right 5, bottom 0.
            var strVal = param.Replace("*", System.Convert.ToString(value, CultureInfo.InvariantCulture));

            // Invariant culture is used both to insert the value and to parse, so the template
            // still parses as a Thickness whatever the current culture.
            return new ThicknessConverter().ConvertFrom(null, CultureInfo.InvariantCulture, strVal);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter; conversion back always throws.
            throw new NotImplementedException("Not implemented");
        }

        #endregion

        #region private nested class

        private static class Instancer
        {
            internal static readonly NumberToThicknessConverter _Instance = new();
        }

        #endregion
    }

    /// <summary>
    /// Turns the bool result of a number comparison from BaseNumberToBooleanConverter into a
    /// Visibility, with one shared instance per comparison.
    /// </summary>
    public class NumberToVisibilityConverter : BaseNumberToBooleanConverter
    {
        #region static properties

        public static NumberToVisibilityConverter Equal
        {
            get { return Instancer._Equal; }
        }

        public static NumberToVisibilityConverter GreaterEqualThan
        {
            get { return Instancer._GreaterEqualThan; }
        }

        public static NumberToVisibilityConverter GreaterThan
        {
            get { return Instancer._GreaterThan; }
        }

        public static NumberToVisibilityConverter InRange
        {
            get { return Instancer._InRange; }
        }

        public static NumberToVisibilityConverter InRangeStrict
        {
            get { return Instancer._InRangeStrict; }
        }

        public static NumberToVisibilityConverter IsEven
        {
            get { return Instancer._IsEven; }
        }

        public static NumberToVisibilityConverter IsOdd
        {
            get { return Instancer._IsOdd; }
        }

        public static NumberToVisibilityConverter LesserEqualThan
        {
            get { return Instancer._LesserEqualThan; }
        }

        public static NumberToVisibilityConverter LesserThan
        {
            get { return Instancer._LesserThan; }
        }

        public static NumberToVisibilityConverter NotEqual
        {
            get { return Instancer._NotEqual; }
        }

        public static NumberToVisibilityConverter OutRange
        {
            get { return Instancer._OutRange; }
        }

        public static NumberToVisibilityConverter OutRangeStrict
        {
            get { return Instancer._OutRangeStrict; }
        }
        #endregion


        #region constructor

        /// <summary>
        /// Private: instances exist only as the shared comparison converters below.
        /// </summary>
        private NumberToVisibilityConverter(Operation operation)
            : base(operation)
        { }

        #endregion

        #region BaseNumberToBooleanConverter override methods

        /// <summary>
        /// The parameter text has the form "operand|FalseVisibility", e.g. "5|Hidden". The part
        /// before the bar is passed to the base converter as its parameter, and the part after it
        /// chooses the Visibility used for a false result.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object trueResult = null;
            Visibility falseResult;
            bool? inverted;

            if (parameter != null)
            {
                var parsed = parameter.ToString().Split('|');
                trueResult = parsed[0];

                // A missing, unparsable or Visible second part falls back to Collapsed, so a false
                // result never shows the element. Enum.TryParse here is case-sensitive.
                if (parsed.Length < 2 || !Enum.TryParse(parsed[1], out falseResult) || falseResult == Visibility.Visible)
                    falseResult = Visibility.Collapsed;
            }
            else
                falseResult = Visibility.Collapsed;

            // Any base result that is not a bool makes Convert return DoNothing.
            inverted = base.Convert(value, targetType, trueResult, culture) as bool?;

            return inverted == null ? Binding.DoNothing : (inverted.Value ? Visibility.Visible : falseResult);
        }

        #endregion

        #region private nested class

        private static class Instancer
        {
            /// <summary>
            /// LesserEqualThan and LesserThan map to the base's LessEqualThan and LessThan
            /// operations.
            /// </summary>
            internal static readonly NumberToVisibilityConverter _Equal = new(BaseNumberToBooleanConverter.Operation.Equal);
            internal static readonly NumberToVisibilityConverter _GreaterEqualThan = new(BaseNumberToBooleanConverter.Operation.GreaterEqualThan);
            internal static readonly NumberToVisibilityConverter _GreaterThan = new(BaseNumberToBooleanConverter.Operation.GreaterThan);
            internal static readonly NumberToVisibilityConverter _InRange = new(BaseNumberToBooleanConverter.Operation.InRange);
            internal static readonly NumberToVisibilityConverter _InRangeStrict = new(BaseNumberToBooleanConverter.Operation.InRangeStrict);
            internal static readonly NumberToVisibilityConverter _IsEven = new(BaseNumberToBooleanConverter.Operation.IsEven);
            internal static readonly NumberToVisibilityConverter _IsOdd = new(BaseNumberToBooleanConverter.Operation.IsOdd);
            internal static readonly NumberToVisibilityConverter _LesserEqualThan = new(BaseNumberToBooleanConverter.Operation.LessEqualThan);
            internal static readonly NumberToVisibilityConverter _LesserThan = new(BaseNumberToBooleanConverter.Operation.LessThan);
            internal static readonly NumberToVisibilityConverter _NotEqual = new(BaseNumberToBooleanConverter.Operation.NotEqual);
            internal static readonly NumberToVisibilityConverter _OutRange = new(BaseNumberToBooleanConverter.Operation.OutRange);
            internal static readonly NumberToVisibilityConverter _OutRangeStrict = new(BaseNumberToBooleanConverter.Operation.OutRangeStrict);
        }

        #endregion
    }
}
