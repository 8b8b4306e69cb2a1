/*
 * Reflection helpers for enum values: converting a value to its underlying type, reading
 * attributes on a member, building descriptions, splitting Flags values into single bits, and
 * mapping a value to the same position in another enum. GetDescription uses GetAttributeOfType for
 * each member and GetFlags for Flags enums.
 */
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DalroVio.Extensions
{
    public static class EnumExtensions
    {
        public static object ConvertToUnderlying(this Enum enumVal)
        {
            var underlyingType = enumVal.GetType().GetEnumUnderlyingType();
            return enumVal.ConvertTo(underlyingType);
        }

        public static T GetAttributeOfType<T>(this Enum enumVal) where T : Attribute
        {
            var enumType = enumVal.GetType();
            // ToString gives a member name only for named values; a combination or an undefined
            // number finds no field, so null is returned.
            var fieldInfo = enumType.GetField(enumVal.ToString());
            if (fieldInfo == null)
            {
                return null;
            }
            var attributes = fieldInfo.GetCustomAttributes(typeof(T), false);
            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }

        public static string GetDescription(this Enum e)
        {
            if (e.GetAttributeOfType<DescriptionAttribute>()?.Description is string description)
                return description;

            // Splitting is used only when the whole value has no description of its own. For
            // example, Read|Write with descriptions R and W becomes "R|W".
            if (e.GetType().GetCustomAttribute<FlagsAttribute>() == null || !e.GetFlags().Any())
                return e.ToString();

            IEnumerable<string> GetDescriptions()
            {
                // If flag, get description for each flag part.
                // If flag is missing a description, default to ToString
                foreach (var x in e.GetFlags())
                {
                    yield return
                        x.GetAttributeOfType<DescriptionAttribute>()?.Description
                        ?? x.ToString();
                }
            }

            return string.Join("|", GetDescriptions());
        }

        public static IEnumerable<T> GetFlags<T>(this T value) where T : Enum
        {
            return value.GetFlags().Cast<T>();
        }

        public static IEnumerable<Enum> GetFlags(this Enum value)
        {
            var enumType = value.GetType();
            if (enumType.GetCustomAttribute<FlagsAttribute>() == null)
            { yield break; }

            // Each bit of the underlying type is tested in turn, 32 for an int-backed enum, from
            // lowest to highest. Bits whose power of two fails conversion are skipped.
            var totalBits = Marshal.SizeOf(Enum.GetUnderlyingType(enumType)) * 8;
            for (var i = 0; i < totalBits; i++)
            {
                if (!Math.Pow(2, i).TryConvertTo(enumType, out var flagValue) || !(flagValue is Enum flag)) continue;
                if (value.HasFlag(flag))
                {
                    yield return flag;
                }
            }
        }

        public static object GetRelativePositional(this Enum src, Type relative)
        {
            if (!relative.IsEnum)
                throw new ArgumentException(" relative MUST be a type of Enum");

            Array vals = Enum.GetValues(src.GetType());
            Array valsRelative = Enum.GetValues(relative);

            // Positions follow Enum.GetValues order, which is sorted by underlying value. A value
            // not defined in src's enum gives -1, and GetValue then throws, as it does for a
            // position past the end of relative.
            int positional = Array.IndexOf(vals, src);

            return valsRelative.GetValue(positional)
                ?? throw new NullReferenceException("Null value found in enum");
        }

        public static bool IsDefined(this Enum e)
        {
            return Enum.IsDefined(e.GetType(), e);
        }
    }
}
